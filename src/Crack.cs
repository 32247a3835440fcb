/*
 * Models one map crack that the Reaper opens by staying inside its trigger for OpenTime seconds.
 * Entering while openable starts OpeningOnProcess and leaving cancels it. When the timer runs out,
 * Open marks the crack opened and unlocks its neighbouring cracks. It then clears fog and adds
 * walkable tiles, spawns spirits and the boss, and refreshes the play UI. OpenTime is static, so
 * all cracks share it, and each Open recomputes it through BuffManager. A male or female object
 * touching the crack dies at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crack : MonoBehaviour {

    private Point onWhichTile;      
    /// <summary>
    /// Indices into MapManager.current.getCracks; those cracks become openable when this one opens.
    /// </summary>
    private int[] connectedCracks;
    private Point[] connectedTiles;
    public int crack_num;
    public GameObject particle_openEffect;

    private bool opened = false;
    private bool openable = false;
    private AudioSource aud;
	
	void Awake () {
        // Every crack's Awake resets the shared static to 5, so each scene starts from 5 whatever
        // the previous run left.
        opentime = 5;
        aud = GetComponent<AudioSource>();
        // The first child is the glow that is shown only while the crack is openable.
        crack_light = transform.GetChild(0).gameObject;        
	}
    private static float opentime = 5f;
    
    #region Accesors
    public Point OnWhichTile
    {
        get { return this.onWhichTile; }
        set { this.onWhichTile = value; }
    }

    public int[] ConnectedCracks
    {
        get { return this.connectedCracks; }
        set { this.connectedCracks = value; }
    }

    public Point[] ConnectedTiles
    {
        get { return this.connectedTiles; }
        set { this.connectedTiles = value; }
    }

    public bool Opened { get {return this.opened;}}
    public bool OpenAble { get {return this.openable;} set { this.openable = value;}}

    public static float OpenTime { get{return opentime;} set {opentime = value;} }
    #endregion
    
    IEnumerator coroutine_OpeningOnProcess;
    private bool opening;
    public void Open()
    {        
        if(EndingManager.current.notend){
            // setStatus runs first so this crack is already marked opened. setMap raises the
            // society level, so the Society_level checks below and in appearEffect see the new
            // value.
            setStatus();
            setMap();
            // Stops the opening loop sound before the open sound plays on the same AudioSource.
            aud.Stop();
            SoundManager.current.Sound_efx_inGame_play(aud, 0);
            if(MapManager.current.Society_level>1) 
                { EndingManager.current.CheckEnding_PeopleDie(); } //처음의 균열에서는 사람수를 체크하지 않는다.   
            SpiritManager.current.StartCoroutine(SpiritManager.current.Spawn(transform.position)); //균열에 도달하면 혼령들을 생성한다.
            appearEffect();
            setUI();
            BossManager.current.Boss_spawn(crack_num); //보스를 생성한다.
        }
    }
    
    void setStatus(){
        opentime = BuffManager.current.Crack_OpenTime.EternalMod(0f, 1.08f);
        // Disabling the collider ends all trigger callbacks, including the one that kills humans
        // on contact.
        GetComponent<Collider2D>().enabled = false;
        opened = true;
        openable = false;        
    }
    void setMap(){
        for(int i=0;i<ConnectedCracks.Length; i++)          //다음 균열로 연결된 균열들이 닫혀있으면 열리게 
        {
            if(!MapManager.current.getCracks[connectedCracks[i]].openable)
            {
                MapManager.current.getCracks[connectedCracks[i]].toOpenAble();
            }
        }
        setNewAstarNode(); //차단된 지역을 이동영역으로 바꾸는 작업    
        MapManager.current.Add_society_level();
        MapManager.current.Cracks_opened.Add(this.crack_num);
    }
    void setNewAstarNode(){
        // The fog child at index crack_num belongs to this crack. Its collider is disabled and its
        // fade runs as a coroutine on this crack.
        Collider2D collider = MapManager.current.fog.GetChild(crack_num).GetComponent<Collider2D>();
		collider.enabled = false;
        StartCoroutine(MapManager.current.fog_change(crack_num, true));
		AstarManager.current.ModifyGrid(new Point(0, 0), new Point(10, 10));
        setConnectedTiles();
    }
    void setUI()
    {
        UIManager_PlayScene.current.Set_Warning(true, false);
        UIManager_PlayScene.current.Change_populationBar();
        UIManager_PlayScene.current.Synchronize_crack();  
        if(EndingManager.current.notend)
        {
            UIManager_PlayScene.current.Reveal_artifactSelect(); //다음 맵으로 가는 길을 열었다! 아티팩트 획득!
        }
        UIManager_PlayScene.current.Print_message((int)message.crackOpen);
    }
    void appearEffect()
    {
        crack_light.SetActive(false);
        if(MapManager.current.Society_level>1)
        {
            particle_openEffect.transform.position = this.transform.position;
            particle_openEffect.SetActive(true);
        }
    }
    void setConnectedTiles()
    {
        for (int j = 0; j < connectedTiles.Length; j++)
            {
                Point point = connectedTiles[j];
                MapManager.current.Tiles_moveAble.Add(point);
                // Every connected tile becomes movable, but only tiles of type EMPTY are also
                // added to the settleable list.
                if (MapManager.current.getTiles[point.X, point.Y].Type == (int)TILETYPE.EMPTY)
                {
                    MapManager.current.Tiles_settleAble.Add(point);
                }
                MapManager.current.getTiles[point.X, point.Y].setWalkableNodes(); //갈 수 있는 타일은 이동가능지역으로 바꾸어준다.
            }
    }
    GameObject crack_light;

    public void toOpenAble()
    {
        // Both toggles leave an opened crack untouched.
        if(!opened)
        {
            GetComponent<Collider2D>().enabled = true;
            this.crack_light.SetActive(true);
            openable = true;
        }
    }
    public void toNoOpenAble()
    {
        if(!opened)
        {
            GetComponent<Collider2D>().enabled = false;
            this.crack_light.SetActive(false);
            openable = false;
        }
    }
    
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Opening needs all four conditions: the game has not ended, the crack is not yet opened,
        // the collider is on the Reaper layer, and openable is set.
        if (EndingManager.current.notend && !opened && col.gameObject.layer == (int)LAYERS.REAPER && openable) { //리퍼가 균열에 닿으면 열린다.
            this.InitOpen();
        } else if (col.gameObject.layer == (int)LAYERS.MALE || col.gameObject.layer == (int)LAYERS.FEMALE) {	//아이가 닿으면 바로 죽는다.
			// Pooled objects are found by name through ObjectPoolManager to get their HG entry.
			int objectNum = ObjectPoolManager.current.object_nameToInt(col.name);
			HGManager.current.getHG[objectNum].Die(false);
		}
    }
   
    private void OnTriggerExit2D(Collider2D col)
    {
        // Leaving cancels only an opening in progress. The progress is lost, and the next entry
        // restarts from the full OpenTime.
        if(col.gameObject.layer == (int)LAYERS.REAPER && opening){
            opening = false;
            StopCoroutine(coroutine_OpeningOnProcess);
            aud.Stop();
            UIManager_PlayScene.current.Finish_crack_opening();
        }        
    }
    public void InitOpen()
    {
        coroutine_OpeningOnProcess = OpeningOnProcess();
        this.StartCoroutine(coroutine_OpeningOnProcess);
    }

    IEnumerator OpeningOnProcess()
    {
        opening = true;
        float timer = opentime;
        UIManager_PlayScene.current.Start_crack_opening(crack_num);
        SoundManager.current.Sound_efx_inGame_play(aud, 15);
        while(timer>0)
        {
            // If the ending starts mid-opening, the progress UI closes and the crack stays
            // unopened.
            if(!EndingManager.current.notend){
                opening = false;
                UIManager_PlayScene.current.Finish_crack_opening();
                yield break;
            }
            timer-=Time.deltaTime;
            // This is the elapsed fraction. With opentime 5 and timer 3.5, ratio is 1.5/5 = 0.3;
            // it can slightly exceed 1 on the last frame because timer may go below 0.
            float ratio = opentime - timer;
            ratio/=opentime;
            UIManager_PlayScene.current.Synchronize_crack_opening(ratio);
            yield return null;
        }
        // opening is cleared first, so OnTriggerExit2D no longer treats the crack as in progress.
        opening = false;
        UIManager_PlayScene.current.Finish_crack_opening();
        Open();
    }
}
