/*
 * Plays a movie file through the CRI Mana player onto a plane primitive in front of the main
 * camera. Init must run first: it makes the camera orthographic, builds the plane, loads and
 * prepares the file, and sets the movie volume and sleep timeout; Update does nothing until then.
 * Update then moves the Sequence state from Init to Running once a frame is available, fixing the
 * aspect at that point, and from Running to End when playback ends. Play mutes the BGM category
 * and keeps its old volume so OnDestroy can restore it. A tap on the plane opens a skip dialog
 * that pauses the movie and then either resumes it or marks it End.
 */
using UnityEngine;
using System.IO;
public class MoviePlayerCtrl : MonoBehaviour
{
    // ムービー描画先
    private GameObject MoviePlane;

    // ムービー用アスペクト比補正用コントローラのプレハブ
    private CriManaMovieController MovieCtrl;

    // メインカメラ
    private Camera CameraObj;

    // ムービーファイルを取得するバインダー
    private CriFsBinder Binder;

    // シーケンス
    enum Sequence
    {
        Init = 0,		// ムービーデータ初期化/再生準備中
        Running,		// 再生中
        Pause,			// ポーズ中
        End,			// 再生完了
    };
    /// <summary>
    /// Serialized so the current state shows in the Inspector. IsStarted compares it as a number,
    /// so the enum order Init, Running, Pause, End matters.
    /// </summary>
    [SerializeField]
    private Sequence SequenceValue;

    // ムービーのサイズ
    private int MovieWidth;
    private int MovieHeight;

    // スキップフラグ
    private bool SkippableFlg;
    /// <summary>
    /// Filled by Play just before it mutes BGM. OnDestroy writes it back only when m_IsPlayed is
    /// set, so an unset value is never applied.
    /// </summary>
    private float BgmVolumeBackup;
    private float m_MovieSoundVolume;
    //リトライ表示中か
    private bool m_WaitRetry = false;
    //エラー表示のテキスト
    private string m_ErrorDetail;
    //初期化済みか
    private bool m_IsInit = false;
    //ムービー再生をしたか
    private bool m_IsPlayed = false;
    // デバッグクラス
    BaseDebug m_BaseDebug = new BaseDebug();

    // 初期化
    void Awake()
    {
        m_IsInit = false;
        m_IsPlayed = false;

        // Criwareライブラリ初期化
        Binder = new CriFsBinder();
    }

    /// <summary>
    /// Destroys the controller component and the plane made in Init. The null checks let this run
    /// even when Init was never called.
    /// </summary>
    void OnDestroy()
    {
        // Criwareライブラリ終了
        if (MovieCtrl != null)
        {
            Destroy(MovieCtrl);
            MovieCtrl = null;

            Binder = null;
        }

        // ムービー描画先
        if (MoviePlane != null)
        {
            Destroy(MoviePlane);
            MoviePlane = null;
        }

        // Only after Play has muted BGM is there a saved volume to restore.
        if (m_IsPlayed)
        {
            SA.m_SoundManagerCtrl.SetMainVolume(Adx2Const.CATEGORY.BGM, BgmVolumeBackup);

            Screen.sleepTimeout = (int)SleepTimeout.SystemSetting;
            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        }
    }

    // ムービー再生
    void Update()
    {
        if(!m_IsInit)
        { 
            //初期化前処理をしていなかったら何もしない
            return;
        }

        // Pause has no case here, so the state stays put while the skip dialog is open.
        switch (SequenceValue)
        {
            case Sequence.Init:
                // Waiting for the first frame before FixAspect keeps the plane at scale zero, so
                // nothing shows until the movie has a picture.
                if (MovieCtrl.player.isFrameAvailable == true)
                {
                    FixAspect();
                    SequenceValue = Sequence.Running;
                }
                break;
            case Sequence.Running:
                if (MovieCtrl.player.status == CriMana.Player.Status.PlayEnd)
                {
                    SequenceValue = Sequence.End;
                }
                break;
            case Sequence.End:

                break;
        }

        // タッチ終了
        if (Input.touchCount == 0)
        {
            return;
        }
        // Only a new touch counts. The hit collider's parent name must contain MoviePlayer; the
        // plane is parented to this transform in Init, so a tap on the plane matches when this
        // object's name contains it.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit) &&
                hit.collider.transform.parent.name.Contains("MoviePlayer"))
            {
                ShowSkipDialog();
            }
        }
    }

    //ファイルを参照して動画が存在するかチェックする
    public bool IsExistMovieFile(string fileName)
    {
        // Builds the same Movies path that Init uses, so callers can check a file before calling
        // Init.
        string filePath = LocalFileManager.getFilePath(Path.Combine("Movies", fileName));
        return File.Exists(filePath);
    }

    // ムービー準備
    public void Init(string fileName, int movieWidth = -1, int movieHeight = -1, bool skippableFlg = false)
    {
        // ムービーのサイズ
        MovieWidth = movieWidth;
        MovieHeight = movieHeight;

        // ムービースキップ可能
        SkippableFlg = skippableFlg;

        // カメラ
        CameraObj = Camera.main;
        // Orthographic size 5 gives a view 10 units tall, which matches the 10-unit default plane
        // at scale 1; FixAspect relies on this.
        CameraObj.orthographic = true;
        CameraObj.orthographicSize = 5.0f;
        CameraObj.clearFlags = CameraClearFlags.SolidColor;
        CameraObj.backgroundColor = Color.black;

        // ムービー描画先作成
        MoviePlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        MoviePlane.transform.parent = this.transform;
        MoviePlane.layer = LayerMask.NameToLayer("UI");
        MoviePlane.GetComponent<MeshRenderer>().material.color = Color.black;
        MoviePlane.gameObject.transform.position = new Vector3(CameraObj.transform.position.x, CameraObj.transform.position.y, 0.0f);
        // Rotating 270 degrees about X turns the plane to face the camera, so its local Z axis
        // runs along screen height.
        MoviePlane.gameObject.transform.Rotate(270, 0.0f, 0.0f);
        // Zero scale hides the plane until Update sees the first frame and calls FixAspect.
        MoviePlane.gameObject.transform.localScale = Vector3.zero;

        // ムービーコントローラ取得
        MovieCtrl = MoviePlane.AddComponent<CriManaMovieController>();

        // ムービーファイル作成
        string filePath = LocalFileManager.getFilePath(Path.Combine("Movies", fileName));
        MovieCtrl.player.SetFile(Binder, filePath, CriMana.Player.SetMode.New);

        // 省メモリにて再生できるように描画リソースを作成する
        MovieCtrl.player.CreateRendererResource(MovieWidth, MovieHeight, false);

        MovieCtrl.player.Prepare();

        // ムービーのサウンド設定
        m_MovieSoundVolume = PlayerPrefs.GetFloat(OutGameConst.settingSoundPrefsKeys[0], OutGameConst.settingSoundDefaultValues[0]);
        MovieCtrl.player.SetVolume(m_MovieSoundVolume);

        m_BaseDebug.Log("ムービー音量 : " + m_MovieSoundVolume);
        //スリープをNeverSleepにする
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        m_IsInit = true;
    }

    // スキップ
    private void Skip()
    {
        // スキップ可能時のみスキップ
        if (SkippableFlg == false)
        {
            return;
        }

        if(SequenceValue != Sequence.End)
        {
            SequenceValue = Sequence.End;
        }
    }

    public void Play()
    {
        MovieCtrl.Play();

        // Order matters here: the current BGM volume is saved before it is set to 0, and
        // m_IsPlayed tells OnDestroy to restore it.
        BgmVolumeBackup = SA.m_SoundManagerCtrl.GetMainVolume(Adx2Const.CATEGORY.BGM);
        SA.m_SoundManagerCtrl.SetMainVolume(Adx2Const.CATEGORY.BGM, 0.0f);
        m_IsPlayed = true;
    }

    public void Stop()
    {
        MovieCtrl.Stop();
    }

    private void ShowSkipDialog()
    {
        // The dialog opens only while Running and skippable, which also blocks a second dialog
        // while the movie is Paused.
        if(SequenceValue != Sequence.Running || SkippableFlg == false)
        {
            //再生中以外はもう一度起動しないようにする
            return;
        }

        //ダイアログ閉じてなかったら起動しない(ムービー中にアクティブ化などで起動に失敗するため)
        if(!SA.m_CommonDialogCtrl.IsClose())
        {
            return;
        }

        // With the state set to Pause, later taps return at the first check, so the dialog cannot
        // stack.
        SequenceValue = Sequence.Pause;

        //スキップ確認ダイアログ表示
        SA.m_CommonDialogCtrl.OpenRq(
            title: string.Empty,
            text: text_mast_Proxy.Get_string("MOVIE_PLAY_SKIP_MESSAGE"),
            short_text: true,
            leftTxt: text_mast_Proxy.Get_string("TEXT_CLOSE"),
            leftAct: () =>
            {
                //閉じるを押したので戻す
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(6);
                MovieCtrl.Pause(false);
                SequenceValue = Sequence.Running;
            },
            // 挙動を通常のポップアップダイアログと合わせるためにSE再生タイミング変更
            playSE: false,
            rightTxt: text_mast_Proxy.Get_string("MOVIE_PLAY_SKIP_BUTTON_TEXT"),
            rightAct: () =>
            {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE(6);
                Skip();
            },
            animatorUpdateMode: AnimatorUpdateMode.Normal);

        SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
        MovieCtrl.Pause(true);
    }

    public bool IsStarted()
    {
        // True for Running, Pause and End (values 1 to 3), so it stays true after playback has
        // finished.
        return ((int)Sequence.Running <= (int)SequenceValue) ? true : false;
    }

    public bool IsEnd()
    {
        return SequenceValue == Sequence.End ? true : false;
    }

    // アスペクト補正
    private void FixAspect()
    {
        // Sizes left at the -1 defaults from Init skip the fix.
        if (MovieHeight == -1 || MovieWidth == -1)
        {
            return;
        }

        // Example: a portrait 1080x1920 screen has aspect 0.5625 and a 1920x1080 movie has 1.778.
        // The screen is narrower, so (1.778,1,1) is multiplied by 0.316, giving a plane 5.625
        // units wide (the full view width, 10 x 0.5625) and 3.16 units tall.
        float cameraAspect = (float)Screen.width / (float)Screen.height;
        float movieAspect = (float)MovieWidth / (float)MovieHeight;

        if (cameraAspect < movieAspect)
        {
            MoviePlane.gameObject.transform.localScale = new Vector3((float)MovieWidth / (float)MovieHeight, 1.0f, 1.0f) * (cameraAspect / movieAspect);
        }
        else
        {
            // When the screen is at least as wide as the movie, the plane fills the 10-unit view
            // height and is 10 x the movie aspect units wide.
            MoviePlane.gameObject.transform.localScale = new Vector3((float)MovieWidth / (float)MovieHeight, 1.0f, 1.0f);
        }
    }
}
