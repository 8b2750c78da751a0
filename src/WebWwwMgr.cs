/*
 * Sends and fetches user save data over HTTP with Unity's WWW class, each request running in its
 * own coroutine. An upload posts the data as a file in a form, with id, password, file name and a
 * hash in the query string. A download first asks the id-check page and, only on the reply
 * "download_ok", fetches the text file named after the id under a time limit. Every outcome is
 * reported back to GameDataWebMgr's static instance by method name through SendMessage, and the
 * hash is the hex MD5 of the id joined with a key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Security.Cryptography;
using System.Text;

public class WebWwwMgr : MonoBehaviour {

    // 업로드 : /usergamedata/dataupload.php     
    // 다운로드 : /usergamedata/data/xxxx.txt (xxxx = id)
    // 신청자 중복 조사 : /usergamedata/dataidcheck.php
    // 다운로드 체크 : /usergamedata/downloadcheck.php

    // -------------------------------------------------

    string uploadDataURL = "http://gamedata.example/usergamedata/dataupload.php";           
    /// <summary>
    /// Must end with a separator, since DownloadDataFile appends only the id and ".txt".
    /// </summary>
    string downloadDataURL = "http://gamedata.example/usergamedata/data/";

    string dataidcheckURL = "http://gamedata.example/usergamedata/dataidcheck.php";        
    string downloadcheckURL = "http://gamedata.example/usergamedata/downloadcheck.php";    

    /// <summary>
    /// Joined after the id before hashing in UploadDataFile only; DataIdCheck and DownloadCheck
    /// declare their own local key of the same name, so changing this field alone leaves them
    /// unchanged.
    /// </summary>
    string secretKey = "SECRET_KEY_PLACEHOLDER"; // 로직체크 키값, hash 는 접미사
    /// <summary>
    /// Seconds that DownloadDataFile waits for the file before giving up; the other requests have
    /// no such limit.
    /// </summary>
    float timeOut = 5.0f; // 다운로드 체크용 

    // -------------------------------------------------

	void Start ()
    {
		
	}

    // -------------------------------------------------

    // 유저 데이터 업로드 시작
    public void UploadUserData(string _saveid, string _savepw, string _data)
    {
        StartCoroutine(UploadDataFile(_saveid, _savepw, _data));
    }

    // 업로드 실행
    IEnumerator UploadDataFile(string _saveid, string _savepw, string _data)
    {
        // 1. 세이브를 위해, 출력 데이터 변경 (로컬용과 업로드용 구분)
        string _filename = _saveid + ".txt";
        // The file is named id plus ".txt", matching the name DownloadDataFile later asks for, and
        // the data is sent as UTF-8 bytes.
        byte[] bytes = StringToByte(_data);

        // 2. 폼을 준비
        WWWForm form = new WWWForm();
        form.AddBinaryData("file", bytes, _filename, "text/txt");

        // 3. hash 값을 준비
        string hash = Md5Sum(_saveid + secretKey);

        // Values are joined into the query as they are; GameDataWebMgr has already limited them to
        // letters, digits and underscore through NameStringCheck.
        string _newUrl =
            uploadDataURL + "?saveid=" + _saveid + "&savepw=" + _savepw + "&filename=" + _filename + "&hash=" + hash;

        // 4. url 와 폼을 WWW 에 담아 호출
        Debug.Log("Start Upload");
        WWW www = new WWW(_newUrl, form);

        // 5. 응답이 없을시 다음 루틴은 실행하지 않음. (웹서버로부터 에러 출력을 대기하고 있다)
        yield return www;

        // 6. 에러 응답이 온다면,
        if (www.error != null)
        {
            string _logtext = "An error occurred while saving.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowSaveLogText", _logtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataSave");
        }
        else if (www.text == "Uploaded!")
        {
            Debug.Log("Upload Success");
            string _logtext = "Saving is complete.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowSaveLogText", _logtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("CompleteDataSave");


        }
        else if (www.text == "AlreadyName")
        {
            Debug.Log("The Id has already been used.");

            string _logtext = "This name is already in use.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowSaveLogText", _logtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataSave");
        }
        else
        {
            string _logtext = "An error occurred while saving.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowSaveLogText", _logtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataSave");
        }
    }

    // -------------------------------------------------

    // 유저 데이터 다운로드 (아이디/패스워드 체크 api 실행)
    public void DownloadUserData(string _saveid, string _savepw)
    {
        // Loading always starts with the id and password check; the file is fetched only after
        // DataIdCheck gets "download_ok".
        StartCoroutine(DataIdCheck(_saveid, _savepw));
    }

    // 서버에 등록된 이름인지 확인
    IEnumerator DataIdCheck(string _saveid, string _savepw)
    {
        string secretKey = "SECRET_KEY_PLACEHOLDER";

        // Same hash form as the upload: hex MD5 of the id followed by the key.
        string hash = Md5Sum(_saveid + secretKey);

        string post_url =
            dataidcheckURL + "?saveid=" + _saveid + "&savepw=" + _savepw + "&hash=" + hash;

        WWW hs_post = new WWW(post_url);
        yield return hs_post;

        if (hs_post.error != null)
        {
            print("There was an error " + hs_post.error);
            string _errtext = "An error occurred while loading.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _errtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
        }
        else
        {
            string _logtext = hs_post.text;
            Debug.Log(_logtext);

            // Replies are compared as exact strings, so any change in the server's wording falls
            // into the final branch and shows the general loading error.
            if(_logtext == "download_ok")
            {
                Debug.Log("download start ok");
                StartCoroutine(DownloadDataFile(_saveid));
            }
            else if(_logtext == "It is already used data.")
            {
                Debug.Log("It is already used data.");
                string _text = "The data has already been used.";
                GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _text);
                GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
            }
            else if (_logtext == "The password is incorrect.")
            {
                Debug.Log("The password is incorrect.");
                string _text = "The password is incorrect.";
                GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _text);
                GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
            }
            else if (_logtext == "There is no data.")
            {
                Debug.Log("There is no data.");
                string _text = "The data does not exist.";
                GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _text);
                GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
            }
            else
            {
                Debug.Log(_logtext);
                string _text = "An error occurred while loading.";
                GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _text);
                GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
            }
        }
    }

    // 서버 응답값이 download_ok 라면 download 루틴 시작
    IEnumerator DownloadDataFile(string _saveid)
    {
        // 0. URL 준비
        string _newUrl = downloadDataURL + _saveid + ".txt";
        Debug.Log(_newUrl);

        // 1. WWW에 URL을 등록하고 Http 요청 시작한다. 그리고 응답이 도착할 때까지 대기
        WWW www = new WWW(_newUrl);

        // 타임아웃 체크 루틴

        float timer = 0;
        bool failed = false;

        while (!www.isDone)
        {
            // The timer is checked before adding this frame's time, so at 60 frames a second with
            // steps of about 0.0167 seconds it trips after roughly 300 frames, about 5 seconds.
            if (timer > timeOut)
            {
                failed = true;
                break;
            }

            timer += Time.deltaTime;
            // Yielding null waits one frame, so the loop polls isDone once per frame.
            yield return null;
        }

        if (failed || www.error != null)
        {
            Debug.Log(www.error);
            Debug.Log("download failed");
            // Dispose also aborts a request cut off by the timeout, which may still be running.
            www.Dispose();

            string _logtext = "An error occurred while loading.";
            GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _logtext);
            GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
        }
        else
        {
            // 2-1. 루프에서 빠져나왔으면 서버로부터 응답 처리를 한다.

            string _text = www.text;

            // 파일이 없음으로 업로드를 실행하지 않도록 조치
            int _markIndex = _text.IndexOf("!");

            // A reply that is empty or whose second character is '!' is reported as a failed load
            // instead of being passed to CompleteDataLoad.
            if (_markIndex == 1 || _text == string.Empty)
            {
                Debug.Log("no file. download failed");
                string _logtext = "An error occurred while loading.";
                GameDataWebMgr._gameDataWebMgr.SendMessage("ShowLoadLogText", _logtext);
                GameDataWebMgr._gameDataWebMgr.SendMessage("FailDataLoad");
            }
            else
            {
                // 성공적으로 처리 완료
                Debug.Log("download successed");
                // The whole reply text is passed on unchanged as the save data.
                GameDataWebMgr._gameDataWebMgr.SendMessage("CompleteDataLoad", _text);
            }
        }
    }

    // 서버에 다운로드 완료 메세지 보내기
    IEnumerator DownloadCheck(string _saveid)
    {
        // Reached by name through SendMessage from GameDataWebMgr.CompleteDataRead; the reply is
        // only logged and nothing is reported back.
        string secretKey = "SECRET_KEY_PLACEHOLDER";

        string hash = Md5Sum(_saveid + secretKey);

        string post_url =
            downloadcheckURL + "?saveid=" + _saveid + "&hash=" + hash;

        WWW hs_post = new WWW(post_url);
        yield return hs_post;

        if (hs_post.error != null)
        {
            print("There was an error " + hs_post.error);
        }
        else
        {
            Debug.Log("download check ok");
        }
    }

    // -------------------------------------------------

    // 바이트 배열을 문자열로 변환하는 메서드
    string ByteToString(byte[] bytes)
    {
        string str = Encoding.UTF8.GetString(bytes);
        return str;
    }

    // 문자열을 바이트 배열로 변환하는 메서드
    byte[] StringToByte(string str)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        return bytes;
    }

    // 문자열을 base64 바이너리로 변환하는 메서드
    byte[] Base64StrToByteArray(string str)
    {
        byte[] bytes = Convert.FromBase64String(str);
        return bytes;
    }

    // base64 바이너리 = 바이트 배열을 문자열로 변환하는 메서드
    string ByteArrayToBase64Str(byte[] bytes)
    {
        string strBase64 = Convert.ToBase64String(bytes);
        return strBase64;
    }

    // 데이터 확인용 고정키를 만들어 줌
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, e.g. 10 gives "a" padded to "0a", so the
            // 16 MD5 bytes give 32 characters and the final PadLeft leaves the string unchanged.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
