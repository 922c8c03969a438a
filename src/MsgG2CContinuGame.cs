/*
 * Handles the server's reply to a continue request. Two bytes choose the branch in Excute: one
 * branch leaves the match for the main scene by way of the loading scene, and the other hides the
 * end layer.
 */
using UnityEngine;
using system;
using UnityEngine.SceneManagement;

public class MsgG2CContinuGame: Msg
{
	public byte reType;
	public byte reState;
	
	public MsgG2CContinuGame()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CContinuGame;
	}
	public override void CopyNew (Msg m)
	{
		MsgG2CContinuGame obj = (MsgG2CContinuGame)m;
		
		reType = obj.reType;
		reState = obj.reState;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		
		reType = UnPackByte();
		reState = UnPackByte();
		
		
		EndUnPack ();
	}
	public override void Excute ()
	{
		base.Excute ();
		// reType 0 with reState 0 acts only while StaticData.nowSceneId is 2. It clears
		// GameManager, sets StaticData.loadType and loadSceneName, and then loads LoadingScene.
		// reType 1 with reState 0 hides the end layer. A nonzero reState in either branch only
		// logs.
		if(reType == 0)
		{
			if(reState == 0)
			{
				if(StaticData.nowSceneId == 2)
				{
					GameManager.GetInstance().ClearAll();
					StaticData.loadType = 0;
					StaticData.loadSceneName = "MainScene";
					SceneManager.LoadScene("LoadingScene");
				}	
				
			}else
			{
				Debug.Log(m_ID+" return error");
			}
		}else if(reType == 1)
		{
	 		if(reState == 0)
			{
				GameManager.GetInstance().HideEndLayer();
			}else
			{
				Debug.Log(m_ID+" return error");
			}
		}
	}
}
