/*
 * Plays footstep sounds for the player by casting a ray straight down, reading the tag of the
 * collider it hits and picking a random clip from the matching serialized array. Step handles
 * upright walking, and SitStep handles crouched movement, where the limb argument chooses between
 * hand and foot clips. Volume is mostly derived from the Player component's horizontalSpeed, and
 * after each play the source volume is copied into the public level field. Awake must run before
 * any step, since it caches the AudioSource on footstepsSource and the Player on this object.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{

    [SerializeField]
    AudioClip[] clipsConcrete; //Бетон
    [SerializeField]
    AudioClip[] clipsMud; //Грязь
    [SerializeField]
    AudioClip[] clipsMetal; //Металл
    [SerializeField]
    AudioClip[] clipsWood; //Дерево
    [SerializeField]
    AudioClip[] clipsTrash; //Мусор
    /// <summary>
    /// The crouch and ventilation arrays are read only by SitStep, except the ventilation hand
    /// clips, which Selection also plays.
    /// </summary>
    [SerializeField]
    AudioClip[] сlipsSitFoot;
    [SerializeField]
    AudioClip[] сlipsSitHand;
    [SerializeField]
    AudioClip[] сlipsVentilationHand;
    [SerializeField]
    AudioClip[] сlipsVentilationFoot;
    private AudioSource audioSource;
    private AudioClip clip; //Звук ходьбы
    private Player player; //Игрок

    /// <summary>
    /// Every clip plays through the AudioSource found on this object in Awake, so it must carry
    /// one.
    /// </summary>
    public GameObject footstepsSource;

    /// <summary>
    /// Mirrors the volume of the latest step; for a ventilation step in Selection it repeats
    /// whatever volume was left from before.
    /// </summary>
    public float level;

    /// <summary>
    /// Начальная настройка компонентов
    /// </summary>
    void Awake()
    {
        audioSource = footstepsSource.GetComponent<AudioSource>();

        player = this.GetComponent<Player>();
    }

    /// <summary>
    /// Выбор звука шагов в зависимости от тэга текущей поверхности
    /// </summary>
    /// <param name="hit">Луч raycast</param>
    private void Selection(RaycastHit hit)
    {
        if (hit.collider.gameObject.CompareTag("Concrete"))
        {

            clip = GetRandomClip(clipsConcrete);
            // Walking volume scales linearly with speed: a horizontalSpeed of 3 gives 3 / 6 = 0.5.
            audioSource.volume = player.horizontalSpeed / 6;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }
        else if (hit.collider.gameObject.CompareTag("Mud"))
        {

            clip = GetRandomClip(clipsMud);
            audioSource.volume = player.horizontalSpeed / 6;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }
        else if (hit.collider.gameObject.CompareTag("Metal"))
        {

            clip = GetRandomClip(clipsMetal);
            audioSource.volume = player.horizontalSpeed / 6;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }

        else if (hit.collider.gameObject.CompareTag("Wood"))
        {

            clip = GetRandomClip(clipsWood);
            audioSource.volume = player.horizontalSpeed / 6;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }
        else if (hit.collider.gameObject.CompareTag("Trash"))
        {

            clip = GetRandomClip(clipsTrash);
            audioSource.volume = player.horizontalSpeed / 6;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }
        else if (hit.collider.gameObject.CompareTag("Ventilation"))
        {


            // Ventilation steps reuse the hand clips and leave the volume as the previous step set
            // it.
            clip = GetRandomClip(сlipsVentilationHand);
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }
        else
        {

            // Untagged or unknown surfaces fall back to concrete clips at 0.3 above the tagged
            // concrete volume, so speed 3 gives 0.8.
            clip = GetRandomClip(clipsConcrete);
            audioSource.volume = player.horizontalSpeed / 6 + 0.3f;
            level = audioSource.volume;
            audioSource.PlayOneShot(clip);
        }

    }

    /// <summary>
    /// Публичный метод для выбора звука ходьбы в класее Player
    /// </summary>
    public void Step()
    {

        RaycastHit hit;
        // The ray has no length limit; when it hits nothing, hit keeps its default value with a
        // null collider and no sound plays.
        Physics.Raycast(transform.position, -Vector3.up, out hit);
        if (hit.collider != null)
        {
            Selection(hit);
       
        }
    }

    /// <summary>
    /// Метод для выбора рандомного проигрываемого звука шагов в зависимости от массива клипов-примеров
    /// </summary>
    /// <param name="arrAudioClips"> массив клипов-примеров с одного типа поверхности</param>
    /// <returns></returns>
    private AudioClip GetRandomClip(AudioClip[] arrAudioClips)
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can be
        // picked; each array needs at least one clip or the indexing throws.
        return arrAudioClips[Random.Range(0, arrAudioClips.Length)];
        
    }
    
    /// <summary>
    /// A limb value of 1 selects hand clips; any other value is treated as a foot.
    /// </summary>
    public void SitStep(int limb)
    {
        RaycastHit hit;
        Physics.Raycast(transform.position, -Vector3.up, out hit);
        if (hit.collider != null)
        {
             // Ventilation is tested before mud, so there the limb picks the clip; on other
             // surfaces mud overrides the limb.
             if(hit.collider.gameObject.CompareTag("Ventilation"))
            {
                if(limb == 1)
                {
                    clip = GetRandomClip(сlipsVentilationHand);
                    audioSource.volume = 0.4f;
                    level = audioSource.volume;
                    audioSource.PlayOneShot(clip);
                }
                else
                {
                    clip = GetRandomClip(сlipsVentilationFoot);
                    audioSource.volume = player.horizontalSpeed / 6 + 0.3f;
                    level = audioSource.volume;
                    audioSource.PlayOneShot(clip);
                }
                
            }
            else
            {
                if (hit.collider.gameObject.CompareTag("Mud"))
                {
                    clip = GetRandomClip(clipsMud);
                    // Crouched steps are 30 percent of the fallback walking volume: speed 3 gives
                    // (0.5 + 0.3) * 0.3 = 0.24.
                    audioSource.volume = (player.horizontalSpeed / 6 + 0.3f) * 0.3f;
                    level = audioSource.volume;
                    audioSource.PlayOneShot(clip);
                }
                else
                {
                    if (limb == 1)
                    {
                        
                        clip = GetRandomClip(сlipsSitHand);
                        // Hand contact on ordinary floors uses a fixed volume regardless of speed.
                        audioSource.volume = 0.35f;
                        level = audioSource.volume;
                        audioSource.PlayOneShot(clip);
                    }
                    else
                    {
                        clip = GetRandomClip(сlipsSitFoot);
                        audioSource.volume = (player.horizontalSpeed / 6 + 0.3f) * 0.3f;
                        level = audioSource.volume;
                        audioSource.PlayOneShot(clip);
                    }
                }
            }
           
        }
    }

}
