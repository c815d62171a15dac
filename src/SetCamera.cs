/*
 * At start, renders the canvas through the registered main camera if one exists, and as a screen
 * overlay otherwise.
 */
using UnityEngine;

public class SetCamera : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    
    private void Start()
    {
        var mainCamera = ObjectInstance.GetByType(Enum.ObjectInstanceEnum.MainCamera);
        if (mainCamera != null)
        {
            canvas.worldCamera = mainCamera.GetComponent<Camera>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
        }
        else
        {
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
    }
}
