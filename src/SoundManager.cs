/*
 * Keeps one persistent audio manager. A duplicate instance destroys itself, and the surviving one
 * creates its own sources for looping BGM, intro BGM, a looping SE and six one-shot SEs. Volume
 * and mute settings live in a SoundVolume object, and the change methods push them to the sources.
 * Update runs the ducking counters and the loop-SE fade-out, and applies volume changes requested
 * through the g* fields.
 */
using UnityEngine;
using DG.Tweening;

//サウンド構造体
[System.Serializable]
public class SoundVolume
{
	public bool Mute;         //false 消音OFF : true 消音ON
	public float BGM;         //BGM音量
	public float SE;          //SE音量

	//コンストラクタ
	public SoundVolume()
	{
		Init();
	}
	//初期化
	public void Init()
	{
		// Defaults are half volume for both BGM and SE, unmuted. Calling Init again resets to
		// these values.
		BGM = 0.5f;
		SE = 0.5f;
		Mute = false;
	}
}

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public SoundVolume volume = new SoundVolume ();		//サウンド音量クラスのインスタンス化
	private AudioSource BGMLoopsource;				//BGM再生用ソース
	private AudioSource BGMIntrosource;				// BGMIntro再生用ソース
	/// <summary>
	/// Six sources cap how many one-shot SEs can overlap. AudioSEPlay takes the first idle source
	/// and skips the sound if all six are busy.
	/// </summary>
	private AudioSource[] SEsources = new AudioSource[6];	//SE再生用ソース＊同時に複数SEを鳴らすためのソースを確保したのでAudioSource型の配列に変更
	private AudioSource SELoopsource;				//SE_Loop再生用ソース＊
	public AudioClip[] BGM;							//audioclipを入れる配列
	public AudioClip[] SE_System;					//audioclipを入れる配列


    [HideInInspector]
    public float gOrgSEVol;

    [HideInInspector]
    public float gOrgBGMVol;

    [HideInInspector]
    public float gChgSEVol;

    [HideInInspector]
    public float gChgBGMVol;

    /// <summary>
    /// Set gChgBGMVol and gChgSEVol first, then this flag. The next Update applies both volumes and
    /// clears the flag.
    /// </summary>
    [HideInInspector]
    public bool gboChgVolume;


    private float OriSEVol;

	private bool DackingFadeOutFlg;
	private bool DackingFadeInFlg;
	private int DackingCt;
	private bool LoopAudioStopFlg;
	private int LoopAudioStopCt;

	//直近のBGM
	private int LastBGMNo = -1 ;

	// nowBGM
	private EN_BGM_KIND NowPlayBGM;


	// Use this for initialization
	void Awake ()
	{

		// A second instance, for example one in a later scene, destroys itself before adding any
		// sources. Only the first instance keeps playing across scene loads.
		if (this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad (this);

		//再生ソースとしてGameObjectにアタッチ
		BGMLoopsource = gameObject.AddComponent<AudioSource> ();
		BGMLoopsource.loop = true; 			// BGMループさせる
		BGMIntrosource = gameObject.AddComponent<AudioSource> ();
		BGMIntrosource.loop = false; 

		SELoopsource = gameObject.AddComponent<AudioSource> ();
		SELoopsource.loop = true;

		for(int cnt = 0; cnt < SEsources.Length; cnt++){
			SEsources[cnt] = gameObject.AddComponent<AudioSource> ();
		}

		BGMVolumeChange(volume.BGM);		//設定されているBGM音量を反映
		SEVolumeChange(volume.SE);			//設定されているSE音量を反映
		OriSEVol = volume.SE;

        gOrgSEVol = volume.SE; // 退避用に取っておく

        gOrgBGMVol = volume.BGM; // 退避用に取っておく


		DackingFadeOutFlg = false;
		DackingFadeInFlg = false;
		DackingCt = 0;
		LoopAudioStopFlg = false;
		LoopAudioStopCt = 0;

	}

	private void Update ()
	{

		// 鳴っていねえ-1なし
		if (false == BGMLoopsource.isPlaying && LastBGMNo != -1)
		{
			PlayBGM(LastBGMNo);
		}

		// While set, each frame multiplies both BGM volumes by 0.8. The flag clears once DackingCt
		// has reached 2 before incrementing. Starting from 0, that is three frames, leaving about
		// 0.51 of the volume. Fading in uses 1.25 per frame, which reverses it.
		if(DackingFadeOutFlg==true){
			BGMLoopsource.volume *= 0.8f;
			BGMIntrosource.volume *= 0.8f;
			if(DackingCt >= 2){
				DackingFadeOutFlg = false;
			}
			DackingCt += 1;
		}
		if(DackingFadeInFlg == true){
			BGMLoopsource.volume *= 1.25f;
			BGMIntrosource.volume *= 1.25f;
			if(DackingCt >= 2){
				DackingFadeInFlg = false;
			}
			DackingCt += 1;
		}
		// StopSE_Loop sets the count to 5. The next four frames each halve the loop SE volume,
		// down to 1/16, and the fifth frame stops it.
		if (LoopAudioStopFlg == true) {
			LoopAudioStopCt -= 1;
			if (LoopAudioStopCt == 0) {
				SELoopsource.Stop ();
				LoopAudioStopFlg = false;
			} else {
				SELoopsource.volume *= 0.5f;
			}
		}

        if (gboChgVolume)
        {
            gboChgVolume = false;
            // 音量を変更する
            BGMVolumeChange(gChgBGMVol);
            SEVolumeChange(gChgSEVol);
        }
	}

	//消音 bo: 消音ON/OFF
	public void SoundMute(bool bo){
		volume.Mute = bo;
		BGMIntrosource.mute = volume.Mute;
		BGMLoopsource.mute = volume.Mute;
		SELoopsource.mute = volume.Mute;
		foreach (AudioSource source in SEsources){
			source.mute = volume.Mute;
		}
	}

	//BGM音量 vol:設定したい音量
	public void BGMVolumeChange(float vol){
		volume.BGM = vol;
		BGMLoopsource.volume = volume.BGM;
		BGMIntrosource.volume = volume.BGM;
	}
	//SE音量 vol:設定したいSE音量
	public void SEVolumeChange(float vol){
		volume.SE = vol;
		foreach (AudioSource source in SEsources){
			source.volume = volume.SE;
		}
		SELoopsource.volume = volume.SE;
		// AudioSEPlay uses OriSEVol as the volume of each new SE, so new sounds follow this
		// setting.
		OriSEVol = vol;
	}
	// 今の再生されているBGM
	public EN_BGM_KIND GetPlayBGM(){
		return NowPlayBGM;
	}

	//BGM再生処理用　index:再生したい音楽番号
	public void PlayBGM(EN_BGM_KIND bgm_no){
		NowPlayBGM = bgm_no;
		PlayBGM( (int)bgm_no );
	}

	public void PlayBGM(int index)
	{
		//インデックスが配列範囲外でaudioclipの入ってない配列を参照していないかを確認
		if(0 <= index && index < BGM.Length)
		{
			//既に同じ音楽が鳴ってないかを確認
			if (BGMLoopsource.clip != BGM [index]) {
				StopBGM ();
				BGMLoopsource.clip = BGM [index];	//指定された番号の曲をsourceのAudioClipにセット
				BGMLoopsource.Play ();	//再生
            }
		}
	}
	//BGM（ループしない）をならす処理
	public void PlayBGM_NON_LOOP(EN_BGM_KIND bgm_no){
		PlayBGM_NON_LOOP( (int)bgm_no );
	}

	public void PlayBGM_NON_LOOP(int index)
	{
		//インデックスが配列範囲外でaudioclipの入ってない配列を参照していないかを確認
		if(0 <= index && index < BGM.Length)
		{
			StopBGM ();
			BGMIntrosource.clip = BGM[index];	//指定された番号の曲をsourceのAudioClipにセット
			BGMIntrosource.Play();	//再生
		}
	}
	//BGMIntroがならんでBGMLoop鳴らす処理
	public void PlayBGMIntroLoop(int introPart, int loopPart)
	{
		if (BGMIntrosource.clip == BGM[introPart] && BGMLoopsource.clip == BGM[loopPart]) { 
			return;
		}
		StopBGM ();
		BGMIntrosource.clip = BGM [introPart];
		BGMLoopsource.clip = BGM [loopPart];
		// Both sources are scheduled on the DSP clock, so the loop starts 0.007 s before the
		// intro's length has elapsed and follows it without a frame-timing delay.
		double startTime = AudioSettings.dspTime;
		BGMIntrosource.PlayScheduled (startTime);
		BGMLoopsource.PlayScheduled (startTime + BGM [introPart].length - 0.007f);
	}

	//BGM停止処理
	public void StopBGM(){
		// Clips are cleared only on sources that are playing, so a paused source keeps its clip.
		if (BGMLoopsource.isPlaying) {
			BGMLoopsource.Stop ();
			BGMLoopsource.clip = null;
		}
		if (BGMIntrosource.isPlaying){
			BGMIntrosource.Stop ();
			BGMIntrosource.clip = null;
		}
	}
	//BGMポーズ
	public void PauseBGM(){
		if (BGMLoopsource.isPlaying) {
			BGMLoopsource.Pause ();
		}
		if (BGMIntrosource.isPlaying) {
			BGMIntrosource.Pause ();
		}
	}
	//BGMポーズ解除
	public void UnPauseBGM(){
		// This checks for a clip rather than isPlaying, because a paused source reports that it is
		// not playing.
		if (BGMLoopsource.clip != null) {
			BGMLoopsource.UnPause ();
		}
		if (BGMIntrosource.clip != null) {
			BGMIntrosource.UnPause ();
		}
	}

	//ループするSEの再生 SEインデクス
	public void PlaySE_Loop(EN_SE_SYSTEM se_no){
		
		//ループSEが再生中でなければ再生する
		if(SELoopsource.isPlaying==false)
		{
			SELoopsource.volume = volume.SE;
			SELoopsource.clip = SE_System[(int)se_no] ;
			SELoopsource.Play();
			return;
		}


	}
	//ループするSEの停止（フェードアウトしてから止める）
	public void StopSE_Loop(){

		LoopAudioStopFlg = true;
		LoopAudioStopCt = 5;


	}

	//SE再生処理
	private void AudioSEPlay(int index, bool douji_non_flg){
		AudioClip[] nowAudio;
		int nowSourcesNum = SEsources.Length;
		float vol = 1.0f;

		nowAudio = SE_System;
		vol = 1;
		//インデックスが配列範囲外でaudioclipの入ってない配列を参照していないかを確認
		if(0 <= index && index < nowAudio.Length)
		{

			vol = 1;
			//再生していないソースを探して再生する
			for(int cnt = 0;cnt < nowSourcesNum;cnt++){
				if(SEsources[cnt].isPlaying == false)
				{
					SEsources[cnt].clip = nowAudio[index] ;
					// vol stays 1, so each SE plays at OriSEVol, the last value passed to
					// SEVolumeChange.
					SEsources[cnt].volume = OriSEVol*vol;
					SEsources[cnt].Play();
					break;
				}
			}
		}
	}

	//SE再生処理 se_kind:種類, douji_non_flg:同時に複数鳴るかどうか
	public void PlaySE(EN_SE_SYSTEM se_kind, bool douji_non_flg=false){
		AudioSEPlay((int)se_kind, douji_non_flg);


	}

	//BGM Fadeout tf:fadeout時間
	public void BGMFadeOut(float tf){
		// The tween reads volume.BGM and writes both it and the loop source's volume, so the
		// stored setting changes as well; the intro source is left as it is.
		DOTween.To(() => volume.BGM, vol => BGMLoopsource.volume = volume.BGM = vol, 0.0f, tf);
	}

	//BGM Fadein tf:fadein時間
	public void BGMFadeIn(float tf){
		// Fading in always targets 0.5, whatever level the BGM had before it faded out.
		DOTween.To(() => volume.BGM, vol => BGMLoopsource.volume = volume.BGM = vol, 0.5f, tf);
	}

}
