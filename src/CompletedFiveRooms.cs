using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

public class CompletedFiveRooms : MonoBehaviour {
	
    private void Start()
    {
        var collider = GetComponent<BoxCollider>();
        var renderer = GetComponent<MeshRenderer>();
        
        //проверяет отвёртку в инвентаре, если есть - делает открытой последнюю дверь
        var isOpen = GameManager.Instance.Inventory.Items.Any(x => x.name=="Screwdriver");
        
        // Checked only once in Start, so picking up the screwdriver later does not enable the
        // door.
        collider.enabled = isOpen;
        renderer.enabled = isOpen;
    }
}
