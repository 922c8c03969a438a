/*
 * Plays sound effects whose volume falls with distance from the listener, and loops background
 * music chosen by scene on the NetOffCanvas object. One lazily created instance is shared, and
 * both play methods return early when the matching StaticData sound or music switch is off.
 */
using UnityEngine;

public class AudioControl
{
    private static AudioControl ms_Ptr = null;
    private GameObject net;

    public static AudioControl GetInstance()
    {
        if (ms_Ptr == null)
        {
            ms_Ptr = new AudioControl();
        }
        return ms_Ptr;
    }

    public void playWhichAudio(GameObject obj,string clipName)
    {
        if(!StaticData.isSoundOn)
        {
            return;
        }
        // Reuses the target's AudioSource or adds one, so repeated calls on one object swap its
        // clip rather than stacking sources.
        AudioSource temp = obj.GetComponent<AudioSource>();
        if(temp == null)
        {
            temp = obj.AddComponent<AudioSource>();
        }
        temp.clip = Resources.Load<AudioClip>("Sound/"+ clipName);
        temp.Play();
        temp.loop = false;
        temp.playOnAwake = false;
        GameObject listenerGo;
        // The listener is the player's character when GameManager holds it under PlayerGid,
        // otherwise the main camera.
        if (GameManager.GetInstance().allNpc.ContainsKey(StaticData.PlayerGid))
        {
            listenerGo=GameManager.GetInstance().allNpc[StaticData.PlayerGid].gameObject;
        }
        else
        {
            listenerGo=Camera.main.gameObject;
        }
        float distance= Vector3.Distance(listenerGo.transform.position,obj.transform.position);
        // Volume rises as distance shrinks: 30 to 500 gives 0.1, 20 to 30 gives 0.2, 10 to 20
        // gives 0.4, 5 to 10 gives 0.9 and under 5 gives full volume; a distance of 15 gives 0.4.
        if(distance >= 40 && distance < 500)
        {
            temp.volume = 0.1f;
        }
        else if(distance < 40 && distance >= 30)
        {
            temp.volume = 0.1f;
        }
        else if(distance < 30 && distance >= 20)
        {
            temp.volume = 0.2f;
        }
        else if(distance < 20 && distance >= 10)
        {
            temp.volume = 0.4f;
        }
        else if(distance < 10 && distance >= 5)
        {
            temp.volume = 0.9f;
        }
        else
        {
            temp.volume = 1f;
        }
    }

    public void playBGMAudio()
    {
        if(!StaticData.isMusicOn)
        {
            return;
        }

        // The canvas is found once and cached in net for later calls.
        if(net == null)
        {
            net= GameObject.Find("NetOffCanvas");
        }
        AudioSource temp = net.GetComponent<AudioSource>();
        // Logo music is the default, so any scene id other than 1 or 2 keeps it.
        temp.clip = Resources.Load<AudioClip>("Sound/BGM/bgm_logo");
        if (StaticData.nowSceneId == 0)
        {
            temp.clip = Resources.Load<AudioClip>("Sound/BGM/bgm_logo");
        }
        else
        if (StaticData.nowSceneId == 1)
        {
            
            temp.clip= Resources.Load<AudioClip>("Sound/BGM/bgm_main");
        }
        else
        if(StaticData.nowSceneId ==2)
        {
            // In scene 2 modes 0 and 1 have their own tracks, and any other mode gets bgm_h&s.
            if(StaticData.GameChooseMode == 0)
            {
                temp.clip = Resources.Load<AudioClip>("Sound/BGM/bgm_bros");
            }
            else
            if (StaticData.GameChooseMode == 1)
            {
                temp.clip = Resources.Load<AudioClip>("Sound/BGM/bgm_arena");
            }
            else
            {
                temp.clip = Resources.Load<AudioClip>("Sound/BGM/bgm_h&s");
            }
        }
        temp.Play();
        temp.loop = true;
    }

    public void stopWhichAudio()
    {
        // Searches for the canvas on each call rather than using net.
        GameObject.Find("NetOffCanvas").GetComponent<AudioSource>().Stop();
    }
}
