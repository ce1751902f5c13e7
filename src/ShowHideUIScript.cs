using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Button handlers that toggle the single assigned object on or off.
/// </summary>
public class ShowHideUIScript : MonoBehaviour
{
    public GameObject obj;

    // Call this with a button to enable the gameObject controlled by this script
    public void ShowObject()
    {
        obj.SetActive(true);
    }

    //and this one to disable
    public void HideObject()
    {
        obj.SetActive(false);
    }
    
}
