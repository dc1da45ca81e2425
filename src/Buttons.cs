/*
 * Each method runs one action with no shared state between calls: it plays an assigned clip
 * through SoundManager, opens options, loads a scene, or sets Unity's time scale.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ボタンアクション
/// </summary>
public class Buttons : MonoBehaviour {

	//ボタン押したら
	public AudioClip clickAudioClip;
	//ボタン否認
	public AudioClip cancelAudioClip;

	/// <summary>
	/// クリックサウンド再生
	/// </summary>
	public void _ClickSound(){
		SoundManager.singleton.SEPlay(clickAudioClip);
	}

	/// <summary>
	/// 否認サウンド再生
	/// </summary>
	public void _CancelSound(){
		SoundManager.singleton.SEPlay(cancelAudioClip);
	}

	//オプションアクション
	public void _OptionActive(bool _active){
		Option._OptionActive(true);	//オプションアクティブ
	}

	//ｼｰﾝﾛｰﾄﾞ
	public void _GoToScene(string _Scene){
		// The name gets a "Scene" prefix, so passing "Title" loads "SceneTitle".
		LoadManager.singleton.JustLoadScene("Scene" +_Scene);
	}
	//ｼｰﾝﾛｰﾄﾞ
	public void _Loading1(string _Scene){
		LoadingScene.Execute("Scene"+_Scene,1);
	}
	//ｼｰﾝﾛｰﾄﾞ
	public void _Loading2(string _Scene){
		LoadingScene.Execute("Scene"+_Scene,2);
	}

	//時間操作
	public void _TimeSacle(float time){ 
		// 0 stops time-scaled updates, and 1 is normal speed.
		Time.timeScale = time;
	}
	
}
