/*
 * Lobby scene: the character models appear one after another. Choosing one plays its jump, saves
 * the index as "SelectChr" and loads the Play scene after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Lobby : MonoBehaviour
{
    public GameObject[] _playerAll;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StartAni());
    }

    IEnumerator StartAni()
    {
        for(int i = 0; i < _playerAll.Length; i++)
        {
            // Switching each model off and on, 0.2 seconds apart, makes them appear in turn.
            _playerAll[i].SetActive(false);
            _playerAll[i].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void SelectChr(int _num)
    {
        _playerAll[_num].transform.GetChild(0).GetComponent<Animator>().Play("Jump");

        PlayerPrefs.SetInt("SelectChr", _num);
        StartCoroutine(GoPlayScene());
    }

    IEnumerator GoPlayScene()
    {
        // The delay lets the jump play before the scene changes.
        yield return new WaitForSeconds(2.4f);
        SceneManager.LoadScene("Play");
    }

}
