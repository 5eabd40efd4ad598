/*
 * Loads the scene at the given build index in single mode, which replaces the scenes now open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class tempMenuBehaviour : MonoBehaviour {
	
	public void LoadScene(int num)
    {
        SceneManager.LoadScene(num);
    }
}
