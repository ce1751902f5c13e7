/*
 * Quit closes the running player through Application.Quit and has no effect in the editor.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }

    
}
