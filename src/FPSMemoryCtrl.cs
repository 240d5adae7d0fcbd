/*
 * Samples frame rate and memory figures every frame while its object is active. Each OpenCloseRq
 * call cycles the component through off, FPS and FPS-with-memory modes. Awake registers the
 * instance in SA and starts it hidden.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class FPSMemoryCtrl : MonoBehaviour {

	[SerializeField] MODE m_Mode;
	private float lastCollect=0;
	private float lastCollectNum=0;
	private float delta=0;
	
	private float lastDeltaTime=0.0f;
	
	private float minDeltaTime=0;
	private int minFrameCount=0;
	private int minAveFrameCount=0;

	private float secDeltaTime=0.0f;
	private int secFrameCount=0;
	private int secAveFrameCount=0;
	
	private int allocRate=0;
	
	private int lastAllocMemory=0;
	private float lastAllocSet=-9999;
	
	private int allocUnityMem;
	private int allocMonoMem;
	private int collectAlloc;
	
	private int peakUnityAlloc=0;
	private int peakMonoAlloc=0;

	private	string		m_alltext;
	private GUIStyle	m_GUIStyle;
	private GUIStyleState	m_GUIStyleState;

    // Use this for initialization
    void Awake () 
	{
		SA.m_FPSMemoryCtrl = this;
		CloseRq ();
		
		m_GUIStyle = new GUIStyle();
		m_GUIStyle.alignment = TextAnchor.UpperLeft;
		
		m_GUIStyleState = new GUIStyleState();
		m_GUIStyleState.textColor = Color.white;
		m_GUIStyleState.background = Texture2D.whiteTexture;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( gameObject.activeSelf == false )
		{
			return;
		}
		//GCの回数取得
		int collect = System.GC.CollectionCount(0);
		//GC回数にずれがあったら
		if (lastCollectNum != collect) 
		{
			// When the generation-0 collection count changes, delta holds the time since the
			// previous observed collection. collectAlloc takes the Unity allocation read on the
			// previous frame, because allocUnityMem is refreshed only after this block.
			lastCollectNum = collect;
			delta = Time.realtimeSinceStartup - lastCollect;
			lastCollect = Time.realtimeSinceStartup;
			lastDeltaTime = Time.unscaledDeltaTime;
			collectAlloc = allocUnityMem;
		}
		
		allocUnityMem = (int)Profiler.GetTotalAllocatedMemory();
		allocMonoMem  = (int)System.GC.GetTotalMemory(false);
	
		// Peaks only grow; nothing here resets them.
		peakUnityAlloc = (allocUnityMem > peakUnityAlloc)?allocUnityMem:peakUnityAlloc;
		peakMonoAlloc =  (allocMonoMem  > peakMonoAlloc) ?allocMonoMem :peakMonoAlloc;
	
		//0.3sec更新
		if(Time.realtimeSinceStartup - lastAllocSet > 0.3f)
		{
			// Sampled when more than 0.3 seconds have passed; lastAllocSet starts at -9999 so the
			// first frame samples. A drop in memory keeps the previous rate: for example, going
			// from 5 MB to 3 MB gives alloc = -2 MB and leaves allocRate unchanged.
			int alloc = allocUnityMem - lastAllocMemory;
			lastAllocMemory= allocUnityMem ;
			lastAllocSet = Time.realtimeSinceStartup;
			if (alloc >= 0) 
				allocRate = alloc;
		}
		
		secDeltaTime += Time.unscaledDeltaTime;
		secFrameCount++;
		if( secDeltaTime >= 1f )
		{
			// Frames counted over roughly the last second, so about 60 at 60 fps.
			secAveFrameCount = secFrameCount;
			secFrameCount = 0;
			secDeltaTime = 0f;
		}
		
		minDeltaTime += Time.unscaledDeltaTime;
		minFrameCount++;
		if( minDeltaTime >= 10f )
		{
			// Frame count over a 10-second window, so about 600 at 60 fps.
			minAveFrameCount = minFrameCount;
			minFrameCount = 0;
			minDeltaTime = 0f;
		}
	}
	
	public void OpenCloseRq()
	{
		// Each call moves NON to FPS, FPS to FPS_AND_MEM, and FPS_AND_MEM back to NON; the object
		// is active only in the first two modes.
		switch( m_Mode )
		{
			case MODE.NON:
			{
				m_Mode = MODE.FPS;
				gameObject.SetActive( true );
			}
			break;

			case MODE.FPS:
			{
				m_Mode = MODE.FPS_AND_MEM;
				gameObject.SetActive( true );
			}
			break;

			case MODE.FPS_AND_MEM:
			{
				m_Mode = MODE.NON;
				gameObject.SetActive( false );
			}
			break;
		}
	}
	
	public void CloseRq()
	{
		m_Mode = MODE.NON;
		gameObject.SetActive( false );
	}
	
	private enum MODE
	{
		NON,
		FPS,
		FPS_AND_MEM,
	}
}
