/*
 * First-person controller that turns movement and look input into CharacterController motion and
 * animator parameters. It also handles crouching, hiding in shelters, the flashlight, death with
 * respawn, and teleporting to start points. Awake caches the child camera, light and sound sphere,
 * so these children must exist before SetSettings, Move or Rotate run. Sitting and standing
 * reshape the capsule in timed coroutines. Hide turns the player off through SetActive and
 * switches to the shelter's camera, and Unhide and Die reverse this. The direction flags that Move
 * writes are read back by ChooseSpeed on the next Move call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour
    {
        public float speed = 4.5f;
        public float speedBack = 3.5f;
        public float speedSide = 2.5f;
        public float speedSitting = 2f;


        public float horizontalSpeed;
        

        private CharacterController _controller;
        
        private Animator _animator;


        private Camera _camera;

        /// <summary>
        /// Capsule shape applied by SetControllerSit while crouched.
        /// </summary>
        private float _controllerSitHeight = 0.7f;
        private Vector3 _controllerSitCenter = new Vector3(0, 0.46f, 0.18f);

        private float _controllerSitRadius = 0.46f;

        /// <summary>
        /// Capsule shape restored by SetControllerStand.
        /// </summary>
        private float _controllerStandHeight = 1.45f;
        private float _controllerStandRadius = 0.33f;
        private Vector3 _controllerStandCenter = new Vector3(0, 0.77f, 0.08f);

        /// <summary>
        /// Minimum free space above the camera that CheckCanUp requires for standing.
        /// </summary>
        private float _playerHeight = 1f;

        public float gravity = -9.8f;

        public float pushForce = 3f;

        /// <summary>
        /// Movement direction from the last Move call. The flags are cleared on every call and set
        /// only from the dominant input axis.
        /// </summary>
        public bool right;
        public bool left;
        public bool up;
        public bool down;

    public bool IsSitting { get; private set; }

    public bool IsHidding { get; private set; }

    public bool IsActive { get; private set; }
    public bool IsLockControl { get; private set; }


    private Light _light;

    public bool FlashlightOn { get; private set; }
    

    public PlayerSettings Settings { get; private set; }

    /// <summary>
    /// Nullable, so no save point can be recorded.
    /// </summary>
    public PlayerStartPoint? SavePoint { get; private set; }

    /// <summary>
    /// Shelter currently in reach, set through SetPossibleShelter. Hide does nothing while it is
    /// null.
    /// </summary>
    private Shelter _possibleShelter;

    /// <summary>
    /// Shelter the player is inside. It is null outside Hide/Unhide, so SetActiveShelter needs a
    /// prior Hide.
    /// </summary>
    private Shelter _shelterWithPlayer;

    private SoundSphere _soundSphere;

    private void Awake()
    {
        _controller = GetComponent<CharacterController>();
        _animator = GetComponent<Animator>();
        _camera = this.gameObject.GetComponentInChildren<Camera>();
        _light = this.gameObject.GetComponentInChildren<Light>();
        _soundSphere = this.gameObject.GetComponentInChildren<SoundSphere>();
    }
    
    /// <summary>
    /// Вкл./выкл. контроллер игрока
    /// </summary>
    /// <param name="value"></param>
    public void SetActive(bool value, bool noRenderSkinedMeshRenderer = false)
    {
        // Turns off the camera, audio listener and controller together. Unless
        // noRenderSkinedMeshRenderer is set, the body mesh follows too, and the new state is
        // broadcast as an event.
        IsActive = value;
        _camera.enabled = value;
        _camera.GetComponent<AudioListener>().enabled = value;
        _controller.Move(Vector3.zero);
        _controller.enabled = IsActive;

        if (noRenderSkinedMeshRenderer == false)
            GetComponentInChildren<SkinnedMeshRenderer>().enabled = IsActive;
        
        EventManager.Instance.SendEvent(EventNames.Player.ACTIVE, IsActive);
    }

    /// <summary>
    /// Вкл./выкл. камеру игрока в убежище
    /// </summary>
    /// <param name="value"></param>
    public void SetActiveShelter(bool value)
    {
        _shelterWithPlayer.SetActiveCamera(value);
    }
    
    
    public void SetSettings(PlayerSettings settings)
    {
        Settings = settings;
        
        SetPlayerCharacteristics();
    }

    private void SetPlayerCharacteristics()
    {
        // Needs Settings set: the step noise radius and the camera's view distance come from it.
        _soundSphere.sphereRadius = Settings.StepsDistance;
        _camera.farClipPlane = Settings.LookDistance;
    }


    /// <summary>
    /// Двигать игрока WASD
    /// </summary>
    /// <param name="X"></param>
    /// <param name="Z"></param>
    public void Move(float X, float Z)
    {
        Vector3 move = Vector3.zero;
        
        // When the controller is disabled (locked or inactive), a zero move is still passed so
        // velocity and animation settle to idle.
        if(_controller.enabled)
        {
            float speedChosen = ChooseSpeed(X, Z);
            move.x = X * speedChosen;
            move.z = Z * speedChosen;
            // Clamping stops diagonal input from being faster. At speed 4.5, X=1 and Z=1 give
            // (4.5,0,4.5) of length about 6.36, which is clamped to about (3.18,0,3.18).
            move = Vector3.ClampMagnitude(move, speedChosen);
            // Gravity is set after the clamp, so the clamp never reduces it. It is a constant
            // downward speed, not an accumulating fall.
            move.y = gravity;
            move *= Time.deltaTime;
    
            move = transform.TransformDirection(move);
        }
        
        _controller.Move(move);

        // Animation uses the speed the controller actually reached, so walking into a wall reads
        // as idle.
        Vector3 v = new Vector3(_controller.velocity.x, 0, _controller.velocity.z);
        horizontalSpeed = v.magnitude;
        ResetDirection();

        // Cleared on every call, so Left/Right stay true only while sideways input dominates.
        _animator.SetBool("Right", false);
        _animator.SetBool("Left", false);


        // Below 0.1 units/s the Speed parameter is 0. The larger input axis picks the branch, and
        // equal magnitudes go to the sideways branch. Only backward movement gives a negative
        // Speed.
        if (horizontalSpeed > 0.1f)
        {
            if (Mathf.Abs(Z) > Mathf.Abs(X))
            {
                if (Mathf.Abs(Z) > 0.01f)
                {
                    if (Z < 0)
                    {
                        SetDirectionUp(false);
                        _animator.SetFloat("Speed", -horizontalSpeed);
                    }
                    else
                    {
                        SetDirectionUp(true);
                        _animator.SetFloat("Speed", horizontalSpeed);
                    }
                }
            }
            else
            {
                if (Mathf.Abs(X) > 0.01f)
                {
                    if (X < 0)
                    {
                        SetDirectionRight(false);
                        _animator.SetFloat("Speed", horizontalSpeed);
                    }
                    else
                    {
                        SetDirectionRight(true);
                        _animator.SetFloat("Speed", horizontalSpeed);
                    }
                }
            }
        }
        else
        {
            _animator.SetFloat("Speed", 0);
        }
    }

    private float ChooseSpeed(float X, float Z)
    {
        // Priority is sitting, then backward (Z<0), then sideways, then forward. The left/right
        // flags come from the previous Move call, because they are reset only after this choice.
        if (IsSitting)
        {
            return speedSitting;
        }
        else
        {
            if (Z < 0)
            {
                return speedBack;
            }
            else
            {
                if (left || right)
                    return speedSide;

                return speed;
            }
        }
    }

    private void ResetDirection()
    {
        right = false;
        left = false;
        up = false;
        down = false;
    }
    
    private void SetDirectionRight(bool value)
    {
        right = value;
        _animator.SetBool("Right", right);
        
        left = !value;
        _animator.SetBool("Left", left);
    }

    private void SetDirectionUp(bool value)
    {
        up = value;
        down = !up;
    }

    /// <summary>
    /// Повернуть игрока мышью
    /// </summary>
    /// <param name="delta"></param>
    /// <param name="minVerticalRotation"></param>
    /// <param name="maxVerticalRotation"></param>
    public void Rotate(Vector3 delta, float minVerticalRotation, float maxVerticalRotation)
    {
        if(_controller.enabled == false)
            return;
        
        // eulerAngles.x is reported in 0..360. Values above 180 are shifted negative so the clamp
        // works: looking up 20° reads 340 and becomes -20.
        float nextVerticalAngle = _camera.transform.eulerAngles.x - delta.x;

        if (nextVerticalAngle > 180f)
            nextVerticalAngle = nextVerticalAngle - 360f;
        
        nextVerticalAngle = Mathf.Clamp(nextVerticalAngle, minVerticalRotation, maxVerticalRotation);
        _camera.transform.SetEulerAngles(nextVerticalAngle, _camera.transform.eulerAngles.y, 0f);

        
        // Pitch goes to the camera and yaw to the body, which always stays level.
        transform.SetEulerAngles(0f, transform.eulerAngles.y + delta.y, 0f);
    }

    /// <summary>
    /// Sets the camera pitch absolutely but adds the given yaw to the body's current yaw.
    /// </summary>
    public void Rotate(Vector3 eulerAngles)
    {
        _camera.transform.SetEulerAngles(eulerAngles.x, _camera.transform.eulerAngles.y, 0f);
        transform.SetEulerAngles(0f, transform.eulerAngles.y + eulerAngles.y, 0f);
    }

    /// <summary>
    /// Сесть
    /// </summary>
    public void SitDown()
	{
        IsSitting = true;
        _animator.SetBool("Sitting", IsSitting);
        StartCoroutine(SetControllerSit());
	}

	private IEnumerator SetControllerSit()
	{
        // The capsule shrinks 0.25 s after the animator flag. If StandUp ran in between, IsSitting
        // is false and the sit shape is skipped.
        yield return new WaitForSeconds(0.25f);
        if (!IsSitting) yield break;

        _controller.height = _controllerSitHeight;
        _controller.center = _controllerSitCenter;
        _controller.radius = _controllerSitRadius;
	}
    
    /// <summary>
    /// Встать
    /// </summary>
    public void StandUp()
	{
        // A ceiling too close above the camera refuses standing and shows a message instead.
        if (CheckCanUp() == false)
        {
            MessageManager.Instance.ShowMessageWithDuration("Game/CantStand");
            return;
        }

        IsSitting = false;
        _animator.SetBool("Sitting", IsSitting);
        StartCoroutine(SetControllerStand());
    }

	private IEnumerator SetControllerStand()
	{
        _controller.height = _controllerStandHeight;
        // Height is raised at once while keeping the sitting center's z offset. Radius and full
        // center follow after 0.25 s.
        _controller.center = new Vector3(_controllerStandCenter.x, _controllerStandCenter.y, _controllerSitCenter.z);

        yield return new WaitForSeconds(0.25f);

        _controller.radius = _controllerStandRadius;
        _controller.center = _controllerStandCenter;

    }

    /// <summary>
    /// Проверка возможности встать (на расстоянии 1 метра сверху нет проходимых предметов)
    /// </summary>
    /// <returns></returns>
    private bool CheckCanUp()
    {
        RaycastHit hit;
        // The ray has no length limit. On a miss, hit.distance stays 0 and counts as free space. A
        // hit 0.6 m above the camera is under _playerHeight (1), so standing is refused.
        Physics.Raycast(_camera.transform.position, Vector3.up, out hit);
        Debug.DrawRay(_camera.transform.position, Vector3.up);
        
        if (hit.distance == 0.0f) 
        {
            return true;
        }

        return hit.distance >= _playerHeight;
    }

    /// <summary>
    /// Спрятаться в убежище
    /// </summary>
    public void Hide()
    {
        if (_possibleShelter == null)
            return;
        
        var enemy = GameManager.Instance.Enemy.GetEnemy();
        if (enemy != null)
        {
            // An active enemy that is looking at the player is told which shelter the player
            // entered.
            if (enemy.gameObject.activeSelf && enemy.LookingAtPlayer())
            {
                enemy.ShelterWithPlayer = _possibleShelter;
            }
        }
        
        // The player is deactivated before the shelter camera takes over, so only one camera and
        // listener are active.
        this.SetActive(false);
        _shelterWithPlayer = _possibleShelter;
        _shelterWithPlayer.SetActiveCamera(true);

        IsHidding = true;
    }
    
    /// <summary>
    /// Выйти из убежища
    /// </summary>
    public void Unhide()
    {
        var enemy = GameManager.Instance.Enemy.GetEnemy();
        if (enemy != null)
        {
            enemy.ShelterWithPlayer = null;
        }
        
        this.SetActive(true);
        GameManager.Instance.Player.Rotate(_camera.transform.eulerAngles);
        // Body yaw is taken from the shelter camera and the player camera's pitch is zeroed, so
        // the player leaves facing the way the shelter view faced.
        transform.SetEulerAngles(0f, _shelterWithPlayer.camShelter.transform.eulerAngles.y, 0f);
        _camera.transform.SetEulerAngles(0f, _camera.transform.eulerAngles.y, 0f);
        _shelterWithPlayer.SetActiveCamera(false);
        _shelterWithPlayer = null;
        IsHidding = false;
    }

    /// <summary>
    /// Умер
    /// </summary>
    public void Die()
    {
        // Leaves the shelter first only while its camera is active, then respawns.
        if (_shelterWithPlayer != null && _shelterWithPlayer.IsActiveCamera())
            Unhide();
                
        Respawn();
    }

    /// <summary>
    /// Игрок рядом с убежищем (которое можно будет использовать)
    /// </summary>
    /// <param name="shelter"></param>
    public void SetPossibleShelter(Shelter shelter)
    {
        _possibleShelter = shelter;
    }

    /// <summary>
    /// Записать точку сохранения
    /// </summary>
    /// <param name="point"></param>
    public void SetSavePoint(PlayerStartPoint? point)
    {
        SavePoint = point;
    }

    /// <summary>
    /// Возродиться
    /// </summary>
    public void Respawn()
    {
        // Respawn always reactivates the bedroom, recreates the player at the Respawn point in the
        // Park and plays the Park music.
        GameManager.Instance.Level.ActivateBedroom();
        GameManager.Instance.Player.Create(PlayerStartPoint.Respawn, LocationType.Park, true);
        GameManager.Instance.Music.Play("Park");
    }

    /// <summary>
    /// Перенести контроллер в точку сохранения
    /// </summary>
    /// <param name="startPoint"></param>
    public void MoveToStartPoint(PlayerStartPoint startPoint)
    {
        // Single throws unless exactly one PlayerLevelStart in the scene has this start point.
        // Crouching is applied before the move when the marker asks for it.
        PlayerLevelStart mark = FindObjectsOfType<PlayerLevelStart>().Single(x => x.startPoint == startPoint);
        if (mark.isSitting)
            this.SitDown();
        ObjectMover.Move(gameObject, mark.transform.position);
        transform.eulerAngles = mark.transform.eulerAngles;
    }



    /// <summary>
    /// Перенести (повернуть) контроллер к объекту
    /// </summary>
    /// <param name="obj"></param>
    public void MoveToObject(GameObject obj)
    {
        Vector3 newVector = obj.transform.position;
        // Takes the object's x and z but keeps the player's own height.
        Vector3 move = new Vector3(newVector.x, transform.position.y, newVector.z);
        GameManager.Instance.Player.Move(move);
        GameManager.Instance.Player.Rotate(obj.transform.eulerAngles);
    }

    public bool HaveFlashlight()
    {
        // Having a flashlight means any inventory item is named Flashlight.
        return GameManager.Instance.Inventory.Items.Any(x => x.name == "Flashlight");
    }

    public void OnFlashlight()
    {
        FlashlightOn = true;
        _light.enabled = true;
    }
    
    public void OffFlashlight()
    {
        FlashlightOn = false;
        _light.enabled = false;
    }

    public void LockControl(bool value)
    {
        // A locked controller makes Move pass a zero move and makes Rotate return early.
        _controller.Move(Vector3.zero);
        _controller.enabled = !value;
        IsLockControl = value;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body != null && !body.isKinematic)
        {
            // Replaces the body's velocity with the push direction times pushForce, and only for
            // non-kinematic bodies.
            body.velocity = hit.moveDirection * pushForce;
        }
    }

    public void RotateOnClown(Enemy enemy, float speed)
    {
        StartCoroutine(MoveRotateOnClown(enemy, speed));
    }

    /// <summary>
    /// Turns the body toward the enemy and the camera toward its EnemyLook child. speed is a
    /// duration in seconds: progress/speed runs from 0 toward 1. A zero or negative speed skips the
    /// loop and snaps at once.
    /// </summary>
    private IEnumerator MoveRotateOnClown(Enemy enemy, float speed)
    {
        float progress = 0;
        var enemyLook = enemy.GetComponentInChildren<EnemyLook>();
        Quaternion currentRotation = this.transform.rotation;
        Quaternion currentRotationXCamera = this._camera.transform.rotation;
        
        var playerDirection = (enemy.Position - this.transform.position).normalized;
        var playerCameraDirection = (enemyLook.transform.position - this._camera.transform.position).normalized;
        
        
        Quaternion lookRotation = Quaternion.LookRotation(playerDirection);
        // Camera target combines its own pitch toward EnemyLook with the body's yaw and roll
        // toward the enemy.
        var lookRotationXCamera = Quaternion.Euler(Quaternion.LookRotation(playerCameraDirection).eulerAngles.x, lookRotation.eulerAngles.y, lookRotation.eulerAngles.z);
        
        

        while (speed > 0 && progress < speed)
        {
            this.transform.rotation = Quaternion.Slerp(currentRotation, lookRotation, progress / speed);
            this._camera.transform.rotation= Quaternion.Slerp(currentRotationXCamera, lookRotationXCamera, progress / speed);
            progress += Time.deltaTime;
            yield return null;
        }
        this.transform.rotation = lookRotation; 
        this._camera.transform.rotation= lookRotationXCamera;
    }

}
