/*
 * Menu handler: Escape quits the application, and NewGameBtn loads the named scene after a
 * two-second coroutine delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class ButtonManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            Application.Quit();
        }
    }


    public void NewGameBtn(string newGameLevel){
        Debug.Log("adsfasfasfd");
        StartCoroutine(WaitThenLoadScene(2.0f, newGameLevel));
    }

        IEnumerator WaitThenLoadScene(float time, string newGameLevel) {
        Debug.Log("corotu");
        // WaitForSeconds uses scaled time, so if Time.timeScale is 0 the scene never loads.
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(newGameLevel);
    }
}
