/*
 * Runs a one-touch colour-hopping game inside a single MonoBehaviour: it restores settings and
 * scores from PlayerPrefs, lays out a zigzag road of pooled cubes, jumps the ball from tile to
 * tile with tweens, scores landings whose colour matches the ball, and ends each run with Google
 * Play Games reports and an occasional Google Mobile Ads interstitial. Update passes presses to
 * ClickPosProc and releases to ClickPosProcUp, which pick an action by the name of the 2D collider
 * under the touch. Game_Play resets every run field and lays twenty road pieces. Each tile reached
 * then goes through My_Road_Up, which retires old cubes, sets the next landing point and calls
 * Road_Add. Jump and Jump_Move share Jump_Time, Jump_Departure and Jump_Landing, while
 * GameState_Main moves the camera and the chasing top every frame. Ground_Object, which this class
 * reads but never sets, holds the current tile, and Time.timeScale together with GS decides which
 * coroutines make progress.
 */
using UnityEngine; 
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GooglePlayGames;

public class GameManger : MonoBehaviour
{
	/// <summary>
	/// Screen state: Update's back-key handling and ClickPosProc branch on it, and GameState_Main
	/// only moves the camera and the top while it is Main or Over.
	/// </summary>
	public GameState GS = GameState.Start;

	/// <summary>
	/// Shared scratch builder for label text and cube names; every user clears it first, so no text
	/// carries over between uses.
	/// </summary>
	public StringBuilder String_Sum = new StringBuilder();

	public Camera SubCamera;
	public Camera MainCamera;
	public Transform Ball;
	public Transform Game_Transform;
	public Transform PegTop_Transform;
	public Transform PegTop_Rotation_Transform;
	public Transform Jump_Transform;
	public Transform Jump_Tween_Transform;
	public Transform My_ADS_Scale_Transform;
	public Transform My_ADS_Close_Transform;
	public Transform Particle_Transform;
	public Transform Speed_Down_Effect_Transform;
	public Transform[] Speed_Down_Transform;
	public Transform[] Camera_Transform;
	
	public Rigidbody Ball_Rigidbody;
	
	public AnimationCurve Game_Curve;
	
	public TweenPosition Ball_Position_Tween;
	public TweenPosition Jump_Position_Tween;
	public TweenPosition Score_Up_Position_Tween;
	public TweenPosition Evaluation_Position_Tween;
	public TweenPosition[] Over_Move_Position_Tween;
	
	public TweenRotation Ball_Rotation_Tween;
	
	public TweenAlpha Score_Alpha_Tween;
	public TweenAlpha Score_Up_Alpha_Tween;
	public TweenAlpha Alert_Alpha_Tween;
	public TweenAlpha Start_Alpha_Tween;
	public TweenAlpha Evaluation_Alpha_Tween;
	public TweenAlpha Tap_Alpha_Tween;
	
	public TweenScale Start_Scale_Tween;
	
	public UISprite Sound_UI;
	public UISprite Exit_UI;
	public UISprite Network_UI;
	public UISprite[] Evaluation_UI;

	public Sprite[] Light_Sprite;
	public Sprite[] Item_Sprite;
	public Sprite[] Trace_Sprite;
	
	public GameObject Start_Object;
	public GameObject Aid_Object;
	public GameObject Main_Object;
	public GameObject Stop_Object;
	public GameObject Game_Object;
	public GameObject Network_Object;
	public GameObject Exit_Object;
	public GameObject Black_Object;
	public GameObject Evaluation_Object;
	public GameObject Evaluation_Thanks_Object;
	public GameObject Cube_Object;
	public GameObject Block_Light_Object;
	public GameObject Ground_Object;
	public GameObject Ball_Image_Object;
	public GameObject My_ADS_Object;
	public GameObject Speed_Down_Effect_Object;
	public GameObject Stun_Object;
	
	public GameObject[] Tutorial_Object;
	public GameObject[] Speed_Down_Object;
	
	public BoxCollider2D My_ADS_Collider;
	
	/// <summary>
	/// Tiles reached this run, counted by My_Road_Up; the first tile (value 1) takes its setup
	/// branch instead of retiring cubes.
	/// </summary>
	public int My_Road = 0;
	public bool Stop = false;
	
	public UILabel Score_Text;
	public UILabel Last_Score_Text;
	public UILabel Score_Up_Text;
	public UILabel[] Best_Text;
	
	public UITexture My_ADS_UI;
	
	public Mesh[] Ground_Mesh;
	public Material[] Ground_Cube_Material;
	public Material[] Ground_Circle_Material;
	public Material[] Shadow_Ground_Cube_Material;
	public Material[] Shadow_Ground_Circle_Material;
	
	public MeshRenderer Character_Mesh_Renderer;
	
	public ParticleSystem[] Particle_System;
	public ParticleSystem Over_Particle;
	
	public Color[] Particle_Color;
	
	public AudioSource[] Audio_Play;
	
	/// <summary>
	/// Per-run one-shot flags cleared in Game_Play; only index 0, the new-best alert, is used in
	/// this class.
	/// </summary>
	private bool[] Alert = new bool[7];
	
	/// <summary>
	/// The cube most recently made by Cube_Create; Road_Add reads it right after each call to store
	/// it and to add waypoints.
	/// </summary>
	private GameObject Cube_Road;
	/// <summary>
	/// Block light shown on the current tile; Jump_Move fades the old one out before taking a new
	/// one from Block_pool.
	/// </summary>
	private GameObject Block_Light_Pool_Object;
	
	private MemoryPool pool = new MemoryPool();
	private BlockLightPool Block_pool = new BlockLightPool();
	
	private TweenScale Button_Scale_Tween;
	
	private List<int> Touch_List = new List<int>();
	/// <summary>
	/// Road cubes from the current tile forward, in road order; index 1 is the next landing point
	/// and index 2 is the next tile to get its trigger enabled.
	/// </summary>
	private List<GameObject> MapObject = new List<GameObject>();
	/// <summary>
	/// Cubes already passed, oldest first, kept until the camera no longer sees them; Road_Add
	/// parks the first four cubes of a run here so the road starts with tiles behind the ball.
	/// </summary>
	private List<GameObject> RemoveObject = new List<GameObject>();
	/// <summary>
	/// Waypoints for the chasing top: the run's first cube and every square cube; GameState_Main
	/// moves between entries 0 and 1 and drops entry 0 on arrival.
	/// </summary>
	private List<Vector3> PegTop_List = new List<Vector3>();
	
	/// <summary>
	/// Ball start point read from the scene in Start; each run and State_Start move the ball and
	/// camera back to it.
	/// </summary>
	private Vector3 Ball_Position;
	/// <summary>
	/// World point of the last press; a release only counts as a click within 0.2 units of it.
	/// </summary>
	private Vector3 Press_Point;
	/// <summary>
	/// Position for the next cube; Cube_Road_Jump_Vector holds the previous one, and their x/z
	/// difference is the step between cubes.
	/// </summary>
	private Vector3 Cube_Road_Vector;
	private Vector3 Cube_Road_Jump_Vector;
	
	private Vector3 Jump_Departure;
	private Vector3 Jump_Landing;
	/// <summary>
	/// Next landing point, set by My_Road_Up to MapObject[1]'s position and copied by Jump into
	/// Jump_Landing.
	/// </summary>
	private Vector3 Jump_Arrival_Vector;
	private Vector3 Camera_Transform_Vector;
	
	private bool Audio_On;
	private bool Back_Bt_Down;
	/// <summary>
	/// Input is ignored until this is set: on first launch, when no stored ad image exists, once
	/// the image is shown, or if loading it fails.
	/// </summary>
	private bool ADS_Ready = false;
	/// <summary>
	/// True from the end of Game_Play until the first tap; while it is set, GameState_Main is not
	/// running, and the first tap starts it.
	/// </summary>
	private bool Ready = false;
	/// <summary>
	/// Allows one extra jump in the air; set by a ground jump or a reservation, and cleared by the
	/// air jump or by reaching a square tile.
	/// </summary>
	private bool Double_Ball_Jump = false;
	/// <summary>
	/// Set when a tap comes in the last 10% of a jump; Jump_Move then jumps again the moment the
	/// ball lands.
	/// </summary>
	private bool Ball_Jump_Reservation = false;
	private bool PegTop_Booster = false;
	/// <summary>
	/// Direction in which the landing note index Sound_Number moves; it flips at 0 and at 7.
	/// </summary>
	private bool Sound_Up;
	private bool Item_Speed_Down;
	/// <summary>
	/// Set while Stun_Show runs; taps cannot jump, and a reserved jump is dropped on landing.
	/// </summary>
	private bool Stun = false;
	/// <summary>
	/// Marks a tutorial opened from the Help button, so finishing it returns to the start screen
	/// instead of starting a run.
	/// </summary>
	private bool Help = false;
	/// <summary>
	/// Set by Score_Save when the run beat the best score and cleared at its end; it gates the
	/// rating prompt.
	/// </summary>
	private bool Evaluation_On = false;

	private string Image_Name;
	private string destination;
	private string Url_Link;

	private int Score;
	private int Best;
	private int Last_Score;
	private int Score_Up;
	/// <summary>
	/// Game overs counted modulo 3 and saved, stepping the interstitial through destroy, request
	/// and show.
	/// </summary>
	private int Over_Number;
	private int Play_Number;
	/// <summary>
	/// Rating prompts shown so far; at 2 the prompt never appears again, and a submitted rating
	/// sets it straight to 2.
	/// </summary>
	private int Evaluation_Number;
	/// <summary>
	/// Stars chosen in the open rating dialog; 0 means none, which keeps the Rate button inert.
	/// </summary>
	private int Evaluation_Score_Number = 0;
	private int Collection_Number = 0;
	private int Road_Number;
	/// <summary>
	/// Countdown of cubes until the next square cube; Road_Add refills it with 3 to 7.
	/// </summary>
	private int Road_Pattern_Number;
	/// <summary>
	/// Colour of the current square run; circle cubes mostly copy it.
	/// </summary>
	private int Color_Number;
	private int Ground_Color_Number;
	private int Character_Color_Number;
	/// <summary>
	/// Consecutive circles since the last one in the run colour; reaching 2 forces the run colour.
	/// </summary>
	private int Pattern_Number;
	/// <summary>
	/// Matching landings since the last square, counted in Jump_Move and compared with
	/// Color_Block_Max_Number for the square bonus.
	/// </summary>
	private int Color_Block_Number;
	/// <summary>
	/// Circles of the ball's colour reached since the last square, counted in My_Road_Up.
	/// </summary>
	private int Color_Block_Max_Number;
	/// <summary>
	/// Index into Audio_Play for the landing note, sweeping from 0 up to 7 and back.
	/// </summary>
	private int Sound_Number = 0;
	private int Light_Number;
	/// <summary>
	/// Which of the two speed-down objects shows the next pickup; it alternates between 0 and 1.
	/// </summary>
	private int Speed_Down_Number;
	/// <summary>
	/// Road_Number below which no speed-down item may spawn; it is set ten cubes past each one
	/// placed.
	/// </summary>
	private int Speed_Down_Show_Number = 0;
	
	/// <summary>
	/// Fixed height of the ball on a tile, used as the landing y and the camera target y.
	/// </summary>
	private float Ball_Height;
	/// <summary>
	/// Jump length in seconds, used as the duration of both jump tweens.
	/// </summary>
	private float Ball_Jump_Speed;
	/// <summary>
	/// Seconds into the current jump; 0 means the ball is on a tile, which ClickPosProc uses to
	/// tell ground jumps from air jumps.
	/// </summary>
	private float Jump_Time;
	/// <summary>
	/// Distance the top has moved along the current leg; PegTop_Distance is that leg's length and
	/// PegTop_Speed its normal speed in units per second.
	/// </summary>
	private float PegTop_Travel;
	private float PegTop_Speed;
	private float PegTop_Distance;
	/// <summary>
	/// Stun length in seconds after the shake; it starts at 1 each run and grows by 1 after every
	/// stun.
	/// </summary>
	private float Stun_Timer;
	
	public CompleteProject.Purchaser InApp;
	public GoogleAnalyticsV4 googleAnalytics;
	private InterstitialAd interstitial;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
		
		// Turns off the OnGUI layout pass, since no OnGUI is used in this class.
		useGUILayout = false;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		PlayGamesPlatform.DebugLogEnabled = true;
		// Makes Play Games the Social.Active platform, which the leaderboard and achievement casts
		// in ClickPosProcUp rely on.
		PlayGamesPlatform.Activate();
	}
	
	void Start()
	{
		// An absent key reads as 0, so sound starts on; 1 means muted.
		if(PlayerPrefs.GetInt("Audio") == 0)
		{
			Audio_On = true;
			
			AudioListener.volume = 2;
			
			Sound_UI.spriteName = "Sound-on";
		}
		else
		{
			Audio_On = false;
			
			AudioListener.volume = 0;
			
			Sound_UI.spriteName = "Mute";
		}
		
		// The best score is written into both Best_Text labels, and the last score into its own
		// label.
		Best = PlayerPrefs.GetInt("Best");
		
		String_Sum.Remove(0, String_Sum.Length);
		String_Sum.Append("B ");
		String_Sum.Append(Best);
		Best_Text[0].text = String_Sum.ToString();
		Best_Text[1].text = String_Sum.ToString();
		
		Last_Score = PlayerPrefs.GetInt("Last_Score");
		Last_Score_Text.text = Last_Score.ToString();
		
		Play_Number = PlayerPrefs.GetInt("Play_Number");
		
		Over_Number = PlayerPrefs.GetInt("Over_Number");
		
		Evaluation_Number = PlayerPrefs.GetInt("Evaluation_Number");
		
		Ball_Position = Ball.position;
		
		// Forty road cubes and five block lights are made up front; Road_Add and Jump_Move draw
		// from these pools.
		pool.Create(Cube_Object, 40);
		
		Block_pool.Create(Block_Light_Object, 5, Game_Transform);
		
		// The first launch skips the stored ad image; later launches pause time and show the image
		// before input is unlocked.
		if(PlayerPrefs.GetInt("First_Game") != 1)
		{
			PlayerPrefs.SetInt("First_Game", 1);
			
			ADS_Ready = true;
		}
		else
		{
			Url_Link = PlayerPrefs.GetString("My_ADS_Link");
			
			Image_Name = PlayerPrefs.GetString("My_Image_Name");
			
			if(Image_Name != string.Empty)
			{
				Time.timeScale = 0;
				
				if(PlayerPrefs.GetInt("My_ADS") == 0)
				{
					StartCoroutine(Image_Show(Resources.Load(Image_Name) as Texture));
				}
				else
				{
					destination = "file://" + System.IO.Path.Combine(Application.persistentDataPath, Image_Name);
					
					WWW www_Image = new WWW(destination);
					
					StartCoroutine(Image_Load(www_Image));
				}
			}
			else
			{
				ADS_Ready = true;
			}
		}
		
		// Online only: sign in to Play Games if needed, pushing the best score and achievements in
		// the callback whether or not sign-in succeeded, then preload an interstitial.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if(Social.localUser.authenticated == false)
			{
				Social.localUser.Authenticate((bool success) =>
				{
					GameService();
				});
			}
			
			RequestInterstitial();
		}
		
		googleAnalytics.LogEvent("AppLaunch", "AppLaunch", string.Empty, 1);
	}
	
	/// <summary>
	/// Shows the start screen; it leaves Time.timeScale as it is, so callers coming from a pause
	/// reset it themselves.
	/// </summary>
	void State_Start()
	{
		GS = GameState.Start;
		
		Start_Alpha_Tween.ResetToBeginning();
		
		Start_Scale_Tween.ResetToBeginning();
		
		Start_Object.SetActive(true);
		Stop_Object.SetActive(false);
		Aid_Object.SetActive(false);
		Main_Object.SetActive(false);
		
		Black_Object.SetActive(false);
		
		Exit_Object.SetActive(false);
		
		Game_Object.SetActive(false);
		
		// The camera pivot returns to the ball's start point so the next run begins framed there.
		Camera_Transform[0].position = Ball_Position;
		
		Camera_Transform[0].eulerAngles = Vector3.zero;
	}
	
	void State_Main()
	{
		GS = GameState.Main;
		
		Main_Object.SetActive(true);
		Game_Object.SetActive(true);
		
		Stop_Object.SetActive(false);
		
		Stop = false;
		
		// Restarts the deltaTime and WaitForSeconds timing that State_Stop froze.
		Time.timeScale = 1;
	}
	
	void State_Stop()
	{
		GS = GameState.Stop;
		
		Main_Object.SetActive(false);
		Game_Object.SetActive(false);
		
		Stop_Object.SetActive(true);
		
		Stop = true;
		
		// A zero timeScale freezes the top, the jump and any running stun or item timer until
		// State_Main.
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Zooms in from 6 to 3.5 at 4 units per second after a 0.15 s wait, which is about 0.625 s of
	/// shrinking. Exactly 3.5 signals elsewhere that the run is live: taps, the Stop button, the
	/// back key and the focus pause all wait for it, so the last step snaps to 3.5 rather than
	/// stopping below it.
	/// </summary>
	IEnumerator Camera_Size()
	{
		MainCamera.orthographicSize = 6;
		
		yield return new WaitForSeconds(0.15f);
		
		while(true)
		{
			yield return null;
			
			if(MainCamera.orthographicSize > 3.5f)
			{
				MainCamera.orthographicSize -= Time.deltaTime * 4;
			}
			else
			{
				MainCamera.orthographicSize = 3.5f;
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Runs every frame from the first tap until it is stopped by Game_Play or by the rating
	/// prompt.
	/// </summary>
	IEnumerator GameState_Main()
	{
		while(true)
		{
			yield return null;
			
			if(GS == GameState.Main || GS == GameState.Over)
			{
				if(!Ready)
				{
					Camera_Transform_Vector = Ball.position;
					
					Camera_Transform_Vector.y = Ball_Height;
					
					// Follows the ball at its fixed height, closing 4% of the gap per frame while
					// it is more than 0.3 units away.
					if(Vector3.Distance(Camera_Transform[0].position, Camera_Transform_Vector) > 0.3f)
					{
						Camera_Transform[0].position = Vector3.Lerp(Camera_Transform[0].position, Camera_Transform_Vector, 0.04f);
					}
					
					// Top speed is 0.8 units/s while the speed-down item is active, 2.7 while
					// boosting, and PegTop_Speed otherwise; the boost lasts until the top is
					// within 2 units of the ball along z.
					if(Item_Speed_Down)
					{
						PegTop_Travel += Time.deltaTime * 0.8f;
					}
					else if(PegTop_Booster)
					{
						PegTop_Travel += Time.deltaTime * 2.7f;
						
						if(Vector3.Distance(Vector3.forward * Ball.position.z, Vector3.forward * PegTop_Transform.position.z) < 2)
						{
							PegTop_Booster = false;
						}
					}
					else
					{
						PegTop_Travel += Time.deltaTime * PegTop_Speed;
					}
					
					// The top moves along its waypoint list. PegTop_Travel is the distance
					// travelled on the current leg, and reaching the leg length advances to the
					// next waypoint.
					PegTop_Transform.position = Vector3.Lerp(PegTop_List[0], PegTop_List[1], PegTop_Travel / PegTop_Distance);
					
					// Any overshoot past the waypoint is dropped, since travel restarts at 0 on
					// the next leg.
					if(PegTop_Distance <= PegTop_Travel)
					{
						PegTop_List.RemoveAt(0);
						
						PegTop_Travel = 0;
						
						PegTop_Distance = Vector3.Distance(PegTop_List[0], PegTop_List[1]);
						
						PegTop_Transform.position = PegTop_List[0];
						
						// Each leg turns the top to the other diagonal heading, 45 or 315 degrees,
						// following the zigzag road.
						if(PegTop_Rotation_Transform.localEulerAngles.y > 90)
						{
							PegTop_Rotation_Transform.localEulerAngles = Vector3.up * 45;
						}
						else
						{
							PegTop_Rotation_Transform.localEulerAngles = Vector3.up * 315;
						}
					}
				}
			}
		}
	}
	
	void Update()
	{
		if(ADS_Ready)
		{
			// No input is taken while the start button's scale tween plays.
			if(Start_Scale_Tween.enabled == false)
			{
				// Mouse button 0 also reports single touches on mobile, so one path serves both.
				if(Input.GetMouseButtonDown(0))
				{
					ClickPosProc(Input.mousePosition);
				}
				else if(Input.GetMouseButtonUp(0))
				{
					ClickPosProcUp(Input.mousePosition);
				}
				
				if(Application.platform == RuntimePlatform.Android && Evaluation_Object.activeSelf == false)
				{
					if(Input.GetKey(KeyCode.Escape))
					{
						// Back_Bt_Down latches a held key so one press acts only once; it clears
						// when the key is released.
						if(Back_Bt_Down == false)
						{
							Back_Bt_Down = true;
							
							// Open dialogs are closed first, in this order, before the key acts on
							// the game state.
							if(Network_Object.activeSelf)
							{
								Black_Object.SetActive(false);
								Network_Object.SetActive(false);
								Network_UI.spriteName = "Error";
							}
							else if(My_ADS_Object.activeSelf)
							{
								Black_Object.SetActive(false);
								My_ADS_Object.SetActive(false);
								
								Time.timeScale = 1;
							}
							else if(Evaluation_Thanks_Object.activeSelf)
							{
								Black_Object.SetActive(false);
								Evaluation_Thanks_Object.SetActive(false);
								
								if(GS != GameState.Start)
								{
									State_Start();
								}
							}
							else if(Tutorial_Object[0].activeSelf)
							{
								if(Tutorial_Object[1].activeSelf)
								{
									Tutorial_Object[1].SetActive(false);
									
									Tutorial_Object[2].SetActive(true);
								}
								else
								{
									if(Help)
									{
										Tutorial_Object[0].SetActive(false);
										
										Start_Object.SetActive(true);
										
										Help = false;
									}
									else
									{
										StartCoroutine("Game_Play");
									}
								}
							}
							else if(GS == GameState.Start)
							{
								if(Exit_Object.activeSelf)
								{
									if(Start_Object.activeSelf)
									{
										Black_Object.SetActive(false);
										
										Exit_Object.SetActive(false);
									}
									else
									{
										State_Start();
									}
								}
								else
								{
									Black_Object.SetActive(true);
									
									Exit_Object.SetActive(true);
									Exit_UI.spriteName = "quit";
								}
							}
							else if(GS == GameState.Aid)
							{
								State_Start();
							}
							else if(GS == GameState.Main)
							{
								// Pausing waits for the opening zoom to finish.
								if(MainCamera.orthographicSize == 3.5f)
								{
									State_Stop();
								}
							}
							else if(GS == GameState.Stop)
							{
								State_Main();
							}
						}
					}
					else
					{
						if(Back_Bt_Down)
						{
							Back_Bt_Down = false;
						}
					}
				}
			}
		}
	}
	
	void ClickPosProc(Vector3 tPos)
	{
		// A zero-direction 2D raycast tests only the point under the touch in SubCamera's world.
		RaycastHit2D Hit = Physics2D.Raycast(SubCamera.ScreenToWorldPoint(tPos), Vector2.zero);
		
		bool Touch_Check = true;
		
		// While a dialog is open, only its own buttons get press feedback; the network dialog
		// closes on any touch.
		if(Network_Object.activeSelf)
		{
			Touch_Check = false;
			
			Black_Object.SetActive(false);
			Network_Object.SetActive(false);
			Network_UI.spriteName = "Error";
		}
		else if(Evaluation_Object.activeSelf)
		{
			if(Hit.collider.name.Substring(0, 4) != "Rate" && Hit.collider.name != "Close")
			{
				Touch_Check = false;
			}
		}
		else if(Evaluation_Thanks_Object.activeSelf)
		{
			if(Hit.collider.name != "Close")
			{
				Touch_Check = false;
			}
		}
		else if(My_ADS_Object.activeSelf)
		{
			if(Hit.collider.name != "My_ADS" && Hit.collider.name != "Close")
			{
				Touch_Check = false;
			}
		}
		else if(Exit_Object.activeSelf)
		{
			if(Hit.collider.name != "Yes" && Hit.collider.name != "No")
			{
				Touch_Check = false;
			}
		}
		else if(GS == GameState.Main)
		{
			// During a run, any touch except the Stop button is a jump input, once the zoom is
			// done and the ball is not stunned.
			if(Hit.collider.name != "Stop")
			{
				Touch_Check = false;
				
				if(MainCamera.orthographicSize == 3.5f && Stun == false)
				{
					if(Ready)
					{
						Ready = false;
						
						StartCoroutine("GameState_Main");
						
						Tap_Alpha_Tween.Play();
					}
					
					// With a 0.3 s jump: a tap after 0.27 s reserves a jump for the landing; a tap
					// on the ground jumps and grants one air jump; a tap in the air jumps again
					// only if that air jump is unused. Between 0 and 0.27 s with the air jump
					// spent, the tap is ignored.
					if(Ball_Jump_Reservation == false)
					{
						if(Jump_Time > Ball_Position_Tween.duration * 0.9f)
						{
							Ball_Jump_Reservation = true;
							
							Double_Ball_Jump = true;
						}
						else if(Jump_Time == 0 || Double_Ball_Jump)
						{
							if(Jump_Time != 0)
							{
								Double_Ball_Jump = false;
								
								Jump();
							}
							else
							{
								Double_Ball_Jump = true;
								
								Jump();
							}
						}
					}
				}
			}
		}
		
		if(Touch_Check)
		{
			// Press feedback uses a TweenScale on the hit object or on its parent; the tween is
			// kept until release.
			Button_Scale_Tween = Hit.transform.GetComponent<TweenScale>();
			
			if(Button_Scale_Tween == null)
			{
				Button_Scale_Tween = Hit.transform.parent.GetComponent<TweenScale>();
			}
		}
		
		if(Button_Scale_Tween != null)
		{
			if(Audio_On)
			{
				Audio_Play[9].Play();
			}
			
			Press_Point = Hit.point;
			
			// The ad image plays the click sound but is not squeezed.
			if(Hit.collider.name != "My_ADS")
			{
				// Shrinks the button to 90% over 0.05 s along Game_Curve.
				Button_Scale_Tween.style = UITweener.Style.Once;
				
				Button_Scale_Tween.from = Vector3.one;
				Button_Scale_Tween.to = Vector3.one * 0.9f;
				Button_Scale_Tween.duration = 0.05f;
				Button_Scale_Tween.delay = 0;
				Button_Scale_Tween.animationCurve = Game_Curve;
				
				Button_Scale_Tween.Play();
			}
		}
	}
	
	void ClickPosProcUp(Vector3 tPos)
	{
		RaycastHit2D Hit = Physics2D.Raycast(SubCamera.ScreenToWorldPoint(tPos), Vector2.zero);
		
		// A release only acts on a button that got press feedback, and only if it ends within 0.2
		// units of the press.
		if (Button_Scale_Tween != null)
		{
			Button_Scale_Tween.ResetToBeginning();
			
			Button_Scale_Tween.enabled = false;
			
			Button_Scale_Tween = null;
			
			if(Vector3.Distance(Hit.point, Press_Point) < 0.2f)
			{
				// Opens the rating dialog with no stars and an inactive Rate button.
				if(Hit.collider.name == "Evaluation")
				{
					Evaluation_Score_Number = 0;
					
					Black_Object.SetActive(true);
					
					Evaluation_Object.SetActive(true);
					
					Evaluation_UI[Evaluation_UI.Length - 1].spriteName = "Rate_None";
					
					for(int i = 0; i < Evaluation_UI.Length - 1; i++)
					{
						Evaluation_UI[i].spriteName = "Star_None";
					}
					
					Evaluation_Position_Tween.ResetToBeginning();
					
					Evaluation_Position_Tween.Play();
						
					Evaluation_Alpha_Tween.ResetToBeginning();
					
					Evaluation_Alpha_Tween.Play();
				}
				else if(Hit.collider.name == "Facebook")
				{
					// Records that the page button was used, then opens its link.
					PlayerPrefs.SetInt("Facebook", 1);
					
					Application.OpenURL("https://www.facebook.com/example.page");
				}
				else if(Hit.collider.name == "Help")
				{
					// Shows tutorial page 1; Help tells the tutorial handlers to return to the
					// start screen afterwards.
					Tutorial_Object[0].SetActive(true);
					
					Tutorial_Object[1].SetActive(true);
					Tutorial_Object[2].SetActive(false);
					
					Start_Object.SetActive(false);
					
					Help = true;
				}
				else if(Hit.collider.name == "My_ADS")
				{
					Application.OpenURL(Url_Link);
					
					Black_Object.SetActive(false);
					
					My_ADS_Object.SetActive(false);
					
					Time.timeScale = 1;
				}
				else if(Hit.collider.name == "Close")
				{
					// Close handles whichever dialog is open; the rating dialogs can open after a
					// game over, so they send any other state back to the start screen.
					Black_Object.SetActive(false);
					
					if(My_ADS_Object.activeSelf)
					{
						My_ADS_Object.SetActive(false);
												
						Time.timeScale = 1;
					}
					else if(Evaluation_Object.activeSelf)
					{
						Evaluation_Object.SetActive(false);
					
						if(GS != GameState.Start)
						{
							State_Start();
						}
					}
					else if(Evaluation_Thanks_Object.activeSelf)
					{
						Evaluation_Thanks_Object.SetActive(false);
					
						if(GS != GameState.Start)
						{
							State_Start();
						}
					}
				}
				else if(Hit.collider.name == "NoADS")
				{
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						// NoADS 0 means not bought; if it is already bought, the network dialog
						// shows its overlap sprite instead of buying again.
						if(PlayerPrefs.GetInt("NoADS") == 0)
						{
							InApp.BuyNonConsumable();
						}
						else
						{
							Black_Object.SetActive(true);
							
							Network_Object.SetActive(true);
							Network_UI.spriteName = "overlap";
						}
					}
					else
					{
						Black_Object.SetActive(true);
						
						Network_Object.SetActive(true);
					}
				}
				else if(Hit.collider.name == "Rank")
				{
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						// When signed out, the player is signed in first, and the leaderboard
						// opens only if that succeeds.
						if(Social.localUser.authenticated)
						{
							((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
						}
						else
						{
							Social.localUser.Authenticate((bool success) =>
							{
								if (success == true)
								{
									GameService();
									
									((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
								}
							});
						}
					}
					else
					{
						Black_Object.SetActive(true);
						
						Network_Object.SetActive(true);
					}
				}
				else if(Hit.collider.name == "Achievement")
				{
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						if(Social.localUser.authenticated)
						{
							((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
						}
						else
						{
							Social.localUser.Authenticate((bool success) =>
							{
								if (success == true)
								{
									GameService();
									
									((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
								}
							});
						}
					}
					else
					{
						Black_Object.SetActive(true);
						
						Network_Object.SetActive(true);
					}
				}
				else if(Hit.collider.name == "Aid")
				{
					GS = GameState.Aid;
					
					Start_Object.SetActive(false);
					
					Aid_Object.SetActive(true);
				}
				else if(Hit.collider.name == "Sound")
				{
					// Toggles sound and saves the choice, with 1 meaning muted, matching Start.
					if(Audio_On)
					{
						Audio_On = false;
						
						AudioListener.volume = 0;
						
						Sound_UI.spriteName = "Mute";
						
						PlayerPrefs.SetInt("Audio", 1);
					}
					else
					{
						Audio_On = true;
						
						AudioListener.volume = 2;
						
						Sound_UI.spriteName = "Sound-on";
						
						PlayerPrefs.SetInt("Audio", 0);
					}
				}
				else if(Hit.collider.name == "Restore")
				{
					if(Application.internetReachability != NetworkReachability.NotReachable)
					{
						InApp.RestorePurchases();
					}
					else
					{
						Black_Object.SetActive(true);
						
						Network_Object.SetActive(true);
					}
				}
				else if(Hit.collider.name == "Start")
				{
					// The tutorial's first page advances to the second; the second page either
					// returns to the start screen (Help) or starts the run.
					if(Tutorial_Object[0].activeSelf)
					{
						if(Tutorial_Object[1].activeSelf)
						{
							Tutorial_Object[1].SetActive(false);
							
							Tutorial_Object[2].SetActive(true);
						}
						else
						{
							if(Help)
							{
								Tutorial_Object[0].SetActive(false);
								
								Start_Object.SetActive(true);
								
								Help = false;
							}
							else
							{
								StartCoroutine("Game_Play");
							}
						}
					}
					else
					{
						StartCoroutine("Game_Play");
					}
				}
				else if(Hit.collider.name == "Stop")
				{
					if(GS == GameState.Main)
					{
						if(MainCamera.orthographicSize == 3.5f)
						{
							State_Stop();
						}
					}
				}
				else if(Hit.collider.name == "Resume")
				{
					State_Main();
				}
				else if(Hit.collider.name == "Back")
				{
					// Leaving a paused run: State_Start does not touch timeScale, so it is reset
					// to 1 here.
					State_Start();
					
					Stop = false;
					
					Time.timeScale = 1;
				}
				else if(Hit.collider.name == "Yes")
				{
					StartCoroutine("Quit");
				}
				else if(Hit.collider.name == "No")
				{
					Black_Object.SetActive(false);
					
					Exit_Object.SetActive(false);
				}
				else if(Hit.collider.name == "Rate")
				{
					// Rate needs at least one star. Five stars opens the store page and ends the
					// dialog, while fewer shows the thanks dialog. Either way Evaluation_Number
					// becomes 2, so the prompt never returns.
					if(Evaluation_Score_Number > 0)
					{
						if(Evaluation_Score_Number == 5)
						{
							Application.OpenURL("market://details?id=com.bradenia.colorjump");	
							
							Black_Object.SetActive(false);
		
							if(GS != GameState.Start)
							{
								State_Start();
							}
						}
						else
						{
							Evaluation_Thanks_Object.SetActive(true);
						}
						
						Evaluation_Object.SetActive(false);
						
						Evaluation_Number = 2;
						
						PlayerPrefs.SetInt("Evaluation_Number", Evaluation_Number);
					}
				}
				else if(Hit.collider.name.Substring(0, 4) == "Rate")
				{
					// Star buttons are named Rate plus a digit; for example, Rate3 gives 3 and
					// lights stars 0 to 2. The plain Rate name is matched first, since
					// Substring(4, 1) on it would throw.
					Evaluation_Score_Number = int.Parse(Hit.collider.name.Substring(4, 1));
					
					// The last Evaluation_UI entry is the Rate button, lit once any star is
					// chosen.
					Evaluation_UI[Evaluation_UI.Length - 1].spriteName = "Rate";
					
					for(int i = 0; i < Evaluation_UI.Length - 1; i++)
					{
						if(i < Evaluation_Score_Number)
						{
							Evaluation_UI[i].spriteName = "Star";
						}
						else
						{
							Evaluation_UI[i].spriteName = "Star_None";
						}
					}
				}
			}
		}
		
		// Moves the saved press point far away so a release without a fresh press on a button
		// cannot match it.
		Press_Point = Vector3.forward * 100;
	}
	
	/// <summary>
	/// Called as the ball reaches each tile; advances the road by one cube and sets the next
	/// landing point.
	/// </summary>
	public void My_Road_Up()
	{
		My_Road++;
		
		// Cube names are the item digit then the colour digit (see Cube_Create), so the second
		// character is the tile's colour; colours above 9 would not fit.
		Ground_Color_Number = int.Parse(Ground_Object.name.Substring(1, 1));
		
		// The top's speed creeps up by 0.01 per tile, capped near 2.3. Zero is
		// left alone.
		if(PegTop_Speed < 2.3f && PegTop_Speed != 0)
		{
			// From the run's starting 1.3, this reaches 2.3 after about 100 tiles.
			PegTop_Speed += 0.01f;
		}
		
		// Boosts the top when it lags more than 2.9 units behind the ball along z.
		if(Vector3.Distance(Vector3.forward * Ball.position.z, Vector3.forward * PegTop_Transform.position.z) > 2.9f)
		{
			PegTop_Booster = true;
		}
		
		// From the second tile on, the tile just left loses its trigger, the one two ahead gets
		// one, and the left tile joins RemoveObject.
		if(My_Road > 1)
		{
			pool.Trigger_On(MapObject[0], false);
			
			pool.Trigger_On(MapObject[2], true);
			
			RemoveObject.Add(MapObject[0]);
			
			MapObject.RemoveAt(0);
			
			// Cubes are released oldest first once they are outside the viewport by a 0.3 margin
			// on any side; the loop stops at the first one still visible, so order is kept.
			while(RemoveObject.Count > 0)
			{
				Vector3 screenPoint = MainCamera.WorldToViewportPoint(RemoveObject[0].transform.position);
				
				if(screenPoint.x < -0.3f || screenPoint.x > 1.3f || screenPoint.y < -0.3f || screenPoint.y > 1.3f)
				{
					pool.RemoveItem(RemoveObject[0]);
					
					RemoveObject.RemoveAt(0);
				}
				else
				{
					break;
				}
			}
			
			// Square tiles repaint the ball to their colour and clear the air jump; circles of the
			// ball's colour add to the count that the square bonus is compared with.
			if(Ground_Object.CompareTag("0"))
			{
				Double_Ball_Jump = false;
				
				Character_Color_Number = Ground_Color_Number;
				
				// The shared Particle_Color entry goes to full alpha only for the game-over
				// particle, then back to 0.275 for its other use as the block-light tint.
				Particle_Color[Character_Color_Number].a = 1;
				Over_Particle.startColor = Particle_Color[Character_Color_Number];
				Particle_Color[Character_Color_Number].a = 0.275f;
				
				Character_Mesh_Renderer.material = Ground_Cube_Material[Character_Color_Number];
				
				Material[] Ground_Material_Array = new Material[2];
				
				Ground_Material_Array[0] = Ground_Cube_Material[Character_Color_Number];
				Ground_Material_Array[1] = Shadow_Ground_Cube_Material[Character_Color_Number];
				
				// The reached square is redrawn in its real colour, replacing the neutral material
				// that Cube_Create gave it.
				pool.Material_Object(Ground_Object, Ground_Material_Array);
			}
			else
			{
				if(Character_Color_Number == Ground_Color_Number)
				{
					Color_Block_Max_Number++;
				}
			}
		}
		else
		{
			// On the first tile of the run there is only a trace sprite and a block light, 0.5
			// above and 0.3 ahead of the tile; no cube is retired.
			pool.Trace_Object(Ground_Object, Trace_Sprite[0]);
			
			Block_Light_Pool_Object = Block_pool.NewItem(Particle_Color[Character_Color_Number]);
			
			Vector3 Block_Light_Vector = Vector3.one * 0.468f;
			
			if(Ground_Object.CompareTag("0"))
			{
				Block_Light_Vector.x = 0.273f;
			}
			else
			{
				Block_Light_Vector.x = 0.2f;
			}
			
			Block_Light_Pool_Object.transform.position = Ground_Object.transform.position + Vector3.up * 0.5f + Vector3.forward * 0.3f;
			
			Block_Light_Pool_Object.transform.localScale = Block_Light_Vector;
		}
		
		// MapObject[1] is the next tile; Road_Add then keeps the road length constant.
		Jump_Arrival_Vector = MapObject[1].transform.position;
		
		Road_Add();
	}
	
	/// <summary>
	/// Slows the top to 0.8 units/s for 1.5 scaled seconds and shows the effect meanwhile.
	/// </summary>
	IEnumerator Item_Speed()
	{
		Item_Speed_Down = true;
		
		Speed_Down_Effect_Object.SetActive(true);
		
		yield return new WaitForSeconds(1.5f);
		
		Item_Speed_Down = false;
		
		Speed_Down_Effect_Object.SetActive(false);
	}
	
	IEnumerator Game_Play()
	{
		// Coming from the tutorial, the start animation is skipped; otherwise it plays with a
		// sound for 0.8 s first.
		if(Tutorial_Object[0].activeSelf)
		{
			yield return null;
			
			Tutorial_Object[0].SetActive(false);
		}
		else
		{
			Start_Alpha_Tween.Play();
			
			Start_Scale_Tween.Play();
			
			if(Audio_On)
			{
				Audio_Play[8].Play();
			}
			
			yield return new WaitForSeconds(0.8f);
		}
		
		// The very first play only opens the tutorial; Play_Number is still raised below, so the
		// tutorial's own call to Game_Play then starts the run.
		if(Play_Number == 0)
		{
			Tutorial_Object[0].SetActive(true);
			
			Tutorial_Object[1].SetActive(true);
			Tutorial_Object[2].SetActive(false);
			
			Start_Object.SetActive(false);
		}
		else
		{
			Start_Object.SetActive(false);
			
			Main_Object.SetActive(true);
			
			Game_Object.SetActive(true);
			
			GS = GameState.Main;
			
			MapObject.Clear();
			RemoveObject.Clear();
			
			PegTop_List.Clear();
			
			pool.ClearItem();
			Block_pool.ClearItem();
			
			// Stopping by name works because these coroutines are always started by name.
			StopCoroutine("GameState_Main");
			
			StopCoroutine("Jump_Move");
			
			StopCoroutine("Stun_Show");
			
			My_Road = 0;
			
			Jump_Time = 0;
			
			Ball_Jump_Speed = 0.3f;
			
			Road_Number = 0;
			
			// A value of 5 gives four cubes before the first square, since Road_Add decrements
			// before testing.
			Road_Pattern_Number = 5;
			
			PegTop_Distance = 0;
			
			PegTop_Travel = 0;
			
			PegTop_Speed = 1.3f;
			
			Score = 0;
			
			Color_Block_Max_Number = 0;
			Color_Block_Number = 1;
			
			Sound_Number = 0;
			
			Speed_Down_Show_Number = 0;
			
			Stun_Timer = 1;
			
			Score_Text.text = Score.ToString();

			String_Sum.Remove(0, String_Sum.Length);
			String_Sum.Append("B ");
			String_Sum.Append(Best);
			Best_Text[1].text = String_Sum.ToString();
			
			Ball_Position_Tween.enabled = false;
			
			Ball_Rotation_Tween.ResetToBeginning();
			
			Ball_Rotation_Tween.enabled = false;
			
			// The ball goes back to its start point with physics on and no leftover velocity.
			Ball_Height = 1.11f;
			
			Ball_Rigidbody.isKinematic = false;
			Ball_Rigidbody.velocity = Vector3.zero;
						
			Ball.position = Ball_Position;
			
			Ball.eulerAngles = Vector3.up * 45;		
			
			Ball_Image_Object.SetActive(true);
			
			for(int i = 0; i < Speed_Down_Object.Length; i++)
			{
				Speed_Down_Object[i].SetActive(false);
			}
			
			Speed_Down_Effect_Object.SetActive(false);
			Stun_Object.SetActive(false);
			
			Double_Ball_Jump = false;
			Ball_Jump_Reservation = false;
			
			Item_Speed_Down = false;
			
			Sound_Up = true;
			
			Stun = false;
			
			// The first cube sits at (-1.5, 0.1, -4); placing the previous-cube point 0.48 back in
			// x and z makes the first step (0.48, 0, 0.48).
			Cube_Road_Vector = Vector3.left * 1.5f + Vector3.up * 0.1f + Vector3.back * 4;
			
			Cube_Road_Jump_Vector = Cube_Road_Vector;
			Cube_Road_Jump_Vector.x -= 0.48f;
			Cube_Road_Jump_Vector.z -= 0.48f;
			
			Score_Alpha_Tween.ResetToBeginning();
			
			Score_Alpha_Tween.enabled = false;
			
			Alert_Alpha_Tween.ResetToBeginning();
			
			Alert_Alpha_Tween.enabled = false;
			
			// Resetting with from at 0 hides the score-up label; from is then put back to 1 so
			// later plays fade from full.
			Score_Up_Alpha_Tween.from = 0;
			Score_Up_Alpha_Tween.ResetToBeginning();
			
			Score_Up_Alpha_Tween.from = 1;
			Score_Up_Alpha_Tween.enabled = false;
			
			Tap_Alpha_Tween.ResetToBeginning();
			
			Tap_Alpha_Tween.enabled = false;
			
			Ready = true;
			
			for(int i = 0; i < Alert.Length; i++)
			{
				Alert[i] = false;
			}
			
			// Twenty pieces are laid before the first tap; the first four end up in RemoveObject
			// behind the ball.
			for(int i = 0; i < 20; i++)
			{
				Road_Add();
			}
			
			// Camera_Size's final value of 3.5 is what unlocks jumping.
			StartCoroutine("Camera_Size");
		}
		
		Play_Number++;
		
		PlayerPrefs.SetInt("Play_Number", Play_Number);
	}
	
	/// <summary>
	/// Game-over sequence; the GS check makes repeat calls do nothing. It shakes the view for 0.3 s
	/// and bursts the particle, then after another 0.7 s freezes the ball and saves the score.
	/// </summary>
	IEnumerator Over()
	{
		if(GS != GameState.Over)
		{
			GS = GameState.Over;
			
			for(int i = 0; i < Over_Move_Position_Tween.Length; i++)
			{					
				Over_Move_Position_Tween[i].ResetToBeginning();
				Over_Move_Position_Tween[i].Play();
			}
				
			Stun_Object.SetActive(false);
			
			Ball_Image_Object.SetActive(false);
			
			Over_Particle.Play();
			
			if(Audio_On)
			{
				Audio_Play[10].Play();
			}
				
			yield return new WaitForSeconds(0.3f);
			
			for(int i = 0; i < Over_Move_Position_Tween.Length; i++)
			{					
				Over_Move_Position_Tween[i].ResetToBeginning();
				
				Over_Move_Position_Tween[i].enabled = false;
			}
			
			yield return new WaitForSeconds(0.7f);
				
			Ball_Rigidbody.isKinematic = true;
			
			Score_Save();
		}
	}
	
	/// <summary>
	/// Appends one cube to the road. Traced from Game_Play: calls 1 to 4 make a first square in
	/// colour 0, then three circles, all moved into RemoveObject. Call 5 reaches zero, places a
	/// square in a random colour, starts the next run of 3 to 7 and turns the road.
	/// </summary>
	void Road_Add()
	{
		Vector3 Distance = Cube_Road_Vector - Cube_Road_Jump_Vector;
		
		Distance.y = 0;
		
		Road_Number++;
		
		Road_Pattern_Number--;
		
		if(Road_Pattern_Number != 0)
		{
			// Only the run's first cube lands here, since RemoveObject is empty only then; it is
			// the top's starting waypoint.
			if(RemoveObject.Count == 0)
			{
				Color_Number = 0;
				
				Pattern_Number = 0;
				
				Cube_Create(0, 0);
					
				PegTop_List.Add(Cube_Road.transform.position);
				
				PegTop_Transform.position = PegTop_List[0];
				
				PegTop_Rotation_Transform.localEulerAngles = Vector3.up * 45;
			}
			else
			{
				Pattern_Number++;
				
				// Colours span every material except the last, neutral one; Random.Range with ints
				// excludes the upper bound.
				int Color_Number_Random = Random.Range(0, Ground_Cube_Material.Length - 1);
				
				// After one off-colour circle the next is forced to the run colour, so off-colour
				// circles never come twice in a row.
				if(Pattern_Number == 2 || Random.Range(0, 2) == 0)
				{
					Pattern_Number = 0;
					
					Color_Number_Random = Color_Number;
				}
				else
				{
					// An off-colour pick equal to the run colour moves to the next colour,
					// wrapping around; with colours 0 to 2, run colour 2 becomes 0.
					if(Color_Number_Random == Color_Number)
					{
						Color_Number_Random++;
						
						if(Color_Number_Random >= Ground_Cube_Material.Length - 1)
						{
							Color_Number_Random = 0;
						}
					}
				}
				
				Cube_Create(1, Color_Number_Random);
			}
		}
		else
		{
			Road_Pattern_Number = Random.Range(3, 8);
			
			Color_Number = Random.Range(0, Ground_Cube_Material.Length - 1);
			
			Pattern_Number = 0;
			
			Cube_Create(0, Color_Number);
			
			// Flipping x turns the zigzag at every square, while z always advances by the same
			// step.
			Distance.x *= -1;
			
			PegTop_List.Add(Cube_Road.transform.position);
					
			// The first leg's length is set once two waypoints exist; later legs are measured by
			// GameState_Main.
			if(PegTop_Distance == 0)
			{
				PegTop_Distance = Vector3.Distance(PegTop_List[0], PegTop_List[1]);
			}
		}
		
		MapObject.Add(Cube_Road);
		
		// The first four cubes go straight to RemoveObject; after that, only the first two road
		// cubes get triggers at creation, and the rest get them from My_Road_Up.
		if(RemoveObject.Count < 4)
		{
			RemoveObject.Add(MapObject[0]);
			
			MapObject.RemoveAt(0);
		}
		else
		{
			if(MapObject.Count < 3 && MapObject.Count > 0)
			{
				pool.Trigger_On(Cube_Road, true);
			}
		}
		
		Cube_Road_Jump_Vector = Cube_Road_Vector;
		
		Cube_Road_Vector += Distance;
	}
	
	/// <summary>
	/// Makes one pooled cube at Cube_Road_Vector: Number 0 is a square and 1 a circle, and the tag
	/// and mesh follow Number.
	/// </summary>
	void Cube_Create(int Number, int color)
	{
		Material[] Ground_Material_Array = new Material[2];
		
		Sprite _Light_Sprite = null;
		
		bool light = false;
		
		int Item_Number = 0;
		
		if(Number == 0)
		{
			// The first two cubes, made while the list holds no more than the first waypoint, set
			// the ball's colour: the second is the tile the ball starts on. Later cubes are drawn
			// in the neutral last material and carry a light sprite of the run colour instead.
			if(PegTop_List.Count <= 1)
			{
				Character_Color_Number = color;
				
				Particle_Color[Character_Color_Number].a = 1;
				Over_Particle.startColor = Particle_Color[Character_Color_Number];
				Particle_Color[Character_Color_Number].a = 0.275f;
				
				Character_Mesh_Renderer.material = Ground_Cube_Material[Character_Color_Number];
				
				Ground_Material_Array[0] = Ground_Cube_Material[color];
				Ground_Material_Array[1] = Shadow_Ground_Cube_Material[color];
			}
			else
			{
				light = true;
				
				Ground_Material_Array[0] = Ground_Cube_Material[Ground_Cube_Material.Length - 1];
				Ground_Material_Array[1] = Shadow_Ground_Cube_Material[Ground_Cube_Material.Length - 1];
				
				_Light_Sprite = Light_Sprite[color];
			}
		}
		else
		{
			Ground_Material_Array[0] = Ground_Circle_Material[color];
			Ground_Material_Array[1] = Shadow_Ground_Circle_Material[color];
			
			// Circle items: a 1 in 20 speed-down if at least ten cubes have passed since the last
			// one, else a 1 in 10 score bonus. The increment below makes the name digit 1 for
			// speed-down, 2 for bonus and 0 for none, which Jump_Move reads back.
			if(Random.Range(0, 20) == 0 && Road_Number >= Speed_Down_Show_Number)
			{
				Speed_Down_Show_Number = Road_Number + 10;
				
				light = true;
				
				Item_Number = 0;
			}
			
			else if(Random.Range(0, 10) == 0)
			{
				light = true;
				
				Item_Number = 1;
			}
			
			if(light)
			{
				_Light_Sprite = Item_Sprite[Item_Number];
				
				Item_Number++;
			}
		}
		
		Cube_Road = pool.NewItem(Game_Transform, Ground_Mesh[Number], Number, Ground_Material_Array, _Light_Sprite, light);
		
		Cube_Road.transform.position = Cube_Road_Vector;
		
		Cube_Road.tag = Number.ToString();
		
		// The name is the item digit then the colour, for example 11 for a speed-down on colour 1
		// and 20 for a bonus on colour 0.
		String_Sum.Remove(0, String_Sum.Length);
		String_Sum.Append(Item_Number);
		String_Sum.Append(color);
		Cube_Road.name = String_Sum.ToString();
	}
	
	void Jump()
	{
		// Physics is off during the arc so gravity cannot pull the ball off the tweened path.
		Ball_Rigidbody.isKinematic = true;
		
		Jump_Departure = Ball.position;
		
		Jump_Landing = Jump_Arrival_Vector;
		
		Ball_Rotation_Tween.duration = Ball_Jump_Speed;
		
		Ball_Position_Tween.duration = Ball_Jump_Speed;
		
		// The flip axis depends on whether the landing lies left or right of the departure in x.
		if(Jump_Departure.x > Jump_Landing.x)
		{
			Ball_Rotation_Tween.to = Vector3.forward * 180;
		}
		else
		{
			Ball_Rotation_Tween.to = Vector3.right * 180;
		}
		
		Ball_Rotation_Tween.ResetToBeginning();
		
		Ball_Rotation_Tween.Play();
		
		// The position tween only bobs up 0.7; Jump_Move slides both of its ends toward the
		// landing each frame.
		Ball_Position_Tween.from = Jump_Departure;
		
		Ball_Position_Tween.to = Ball_Position_Tween.from + Vector3.up * 0.7f;
		
		Jump_Time = 0;
		
		Jump_Landing.y = Ball_Height;
		
		Ball_Position_Tween.ResetToBeginning();
		
		Ball_Position_Tween.Play();
		
		// Restarts the frame chain, so a jump made in the air replaces the current one.
		StopCoroutine("Jump_Move");
		
		StartCoroutine("Jump_Move");
	}
	
	/// <summary>
	/// Runs one frame of the jump and restarts itself by name each frame, so
	/// StopCoroutine("Jump_Move") can end it. Time only advances in Main, so the ball hangs in
	/// place during a game over.
	/// </summary>
	public IEnumerator Jump_Move()
	{
		if(GS == GameState.Main)
		{
			Jump_Time += Time.deltaTime;
		}
		
		if(Jump_Time <= Ball_Position_Tween.duration)
		{
			// With a 0.3 s jump, at 0.15 s the tween's base is halfway from departure to landing.
			Ball_Position_Tween.from = Vector3.Lerp(Jump_Departure, Jump_Landing, Jump_Time / Ball_Position_Tween.duration);
			
			Ball_Position_Tween.to = Ball_Position_Tween.from + Vector3.up * 0.7f;

			yield return null;
			
			StartCoroutine("Jump_Move");
		}
		else
		{
			// On landing the base score is 1, plus any bonuses below.
			Score_Up = 1;
			
			if(Block_Light_Pool_Object.activeSelf)
			{
				Block_pool.Light_Alpha(Block_Light_Pool_Object);
				
				StartCoroutine(Block_pool.RemoveItem(Block_Light_Pool_Object));
			}
			
			// The previous tile leaves the bounce tween's parent and the new one joins it, so only
			// the landed tile bounces.
			if(Jump_Transform != null)
			{
				Jump_Transform.parent = Game_Transform;
			}
			
			int Ground_Number = int.Parse(Ground_Object.tag);
			
			Jump_Transform = Ground_Object.transform;
			
			Jump_Transform.parent = Jump_Tween_Transform;
			
			Jump_Position_Tween.ResetToBeginning();
			
			Jump_Position_Tween.Play();
			
			Particle_Transform.position = Jump_Transform.position;
			
			Particle_System[Ground_Number].Play();
			
			pool.Trace_Object(Ground_Object, Trace_Sprite[Ground_Number]);
			
			Block_Light_Pool_Object = Block_pool.NewItem(Particle_Color[Character_Color_Number]);
			
			Vector3 Block_Light_Vector = Vector3.one * 0.468f;
			
			if(Ground_Object.CompareTag("0"))
			{
				Block_Light_Vector.x = 0.273f;
				
				// A square bonus of 2 is given when matching landings since the last square exceed
				// the matching circles reached: with 3 counted circles, 4 landings earns it and 3
				// do not. Both counters then restart.
				if(Color_Block_Number > Color_Block_Max_Number)
				{
					Score_Up += 2;
				}
				
				Color_Block_Max_Number = 0;
				
				Color_Block_Number = 0;
				
				pool.Light_Object(Ground_Object);
			}
			else
			{
				Block_Light_Vector.x = 0.2f;
				
				Light_Number = int.Parse(Ground_Object.name.Substring(0, 1));
				
				if(Light_Number != 0)
				{
					if(Light_Number == 1)
					{
						StopCoroutine("Item_Speed");
						
						// Alternating between two pickup objects lets a new one show while the
						// previous one still plays.
						if(Speed_Down_Number == 0)
						{
							Speed_Down_Number = 1;
						}
						else
						{
							Speed_Down_Number = 0;
						}
						
						Speed_Down_Object[Speed_Down_Number].SetActive(true);
						
						Speed_Down_Transform[Speed_Down_Number].position = Jump_Landing;
						
						Speed_Down_Transform[Speed_Down_Number].eulerAngles = Vector3.zero;
					}
					else if(Light_Number == 2)
					{
						Score_Up += 2;
					}
					
					pool.Light_Object(Ground_Object);
				}
			}
			
			// Points are only given for a tile of the ball's colour, for example 3 for a matching
			// square with the bonus; a wrong colour stuns instead.
			if(Character_Color_Number == Ground_Color_Number)
			{
				Score += Score_Up;

				String_Sum.Remove(0, String_Sum.Length);
				String_Sum.Append("+ ");
				String_Sum.Append(Score_Up);
				Score_Up_Text.text = String_Sum.ToString();
				
				Score_Up_Position_Tween.from = Jump_Transform.position + Vector3.up;
				Score_Up_Position_Tween.to = Jump_Transform.position + Vector3.up * 1.6f;
				
				Score_Up_Position_Tween.ResetToBeginning();
				
				Score_Up_Position_Tween.Play();
				
				Score_Up_Alpha_Tween.ResetToBeginning();
				
				Score_Up_Alpha_Tween.Play();
				
				Color_Block_Number++;
			}
			else
			{
				StartCoroutine("Stun_Show");
			}
			
			Block_Light_Pool_Object.transform.position = Jump_Transform.position + Vector3.up * 0.4f + Vector3.forward * 0.3f;
			
			Block_Light_Pool_Object.transform.localScale = Block_Light_Vector;
			
			if(Audio_On)
			{
				// Notes climb from index 0 to 7, then back down and up again, advancing only while
				// sound is on.
				Audio_Play[Sound_Number].Play();
				
				if(Sound_Up)
				{
					Sound_Number++;
				}
				else
				{
					Sound_Number--;
				}
				
				if(Sound_Number == 0 || Sound_Number == 7)
				{
					Sound_Up = !Sound_Up;
				}
			}
			
			Score_Text.text = Score.ToString();
			
			// The first time this run the score passes the best, the alert plays once and the
			// in-game best label is blanked.
			if(!Alert[0] && Score > Best)
			{
				Alert[0] = true;
				
				Alert_Alpha_Tween.ResetToBeginning();
				
				Alert_Alpha_Tween.Play();
				
				Best_Text[1].text = string.Empty;
			}
			
			Jump_Time = 0;
			
			// A reserved tap jumps straight away unless the ball is stunned; otherwise the ball is
			// placed on the tile and physics resumes.
			if(Ball_Jump_Reservation && GS == GameState.Main)
			{
				Ball_Jump_Reservation = false;
				
				if(!Stun)
				{
					Jump();
				}
				else
				{
					Ball.position = Jump_Landing;
					
					Ball_Rigidbody.isKinematic = false;
				}
			}
			else
			{
				Ball.position = Jump_Landing;
				
				Ball_Rigidbody.isKinematic = false;
			}
		}
	}
	
	/// <summary>
	/// Shakes the view for 0.3 s, then blocks jumping for Stun_Timer seconds: 1.3 s in total for
	/// the first stun of a run and 2.3 s for the second.
	/// </summary>
	IEnumerator Stun_Show()
	{
		Stun = true;
		
		Stun_Object.SetActive(true);
					
		for(int i = 0; i < Over_Move_Position_Tween.Length; i++)
		{					
			Over_Move_Position_Tween[i].ResetToBeginning();
			Over_Move_Position_Tween[i].Play();
		}
			
		yield return new WaitForSeconds(0.3f);
		
		for(int i = 0; i < Over_Move_Position_Tween.Length; i++)
		{					
			Over_Move_Position_Tween[i].ResetToBeginning();
			
			Over_Move_Position_Tween[i].enabled = false;
		}
		
		yield return new WaitForSeconds(Stun_Timer);
				
		Stun = false;
		
		Stun_Object.SetActive(false);
		
		Stun_Timer++;
	}
	
	/// <summary>
	/// Counts the last-score label up in steps of 15% every 0.05 s. For 100 it shows 15, 30 and so
	/// on to 90, then 105 passes the target and the exact 100 is shown. A score of 0 ends after one
	/// step.
	/// </summary>
	IEnumerator Last_Score_Up()
	{
		float Last_Score_Float = 0;
		
		while(true)
		{
			Last_Score_Float += Last_Score * 0.15f;
			
			Last_Score_Text.text = ((int)Last_Score_Float).ToString();

			yield return new WaitForSeconds(0.05f);
		
			if((int)Last_Score_Float >= Last_Score)
			{
				Last_Score_Text.text = Last_Score.ToString();
				
				break;
			}
		}
	}
	
	IEnumerator Image_Load(WWW www_Image)
	{
		yield return www_Image;
		
		// On a load error the ad is skipped: input unlocks and time resumes.
		if(www_Image.error == null)
		{
			StartCoroutine(Image_Show(www_Image.texture));
		}
		else
		{
			ADS_Ready = true;
			
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Shows the ad image scaled to 1100 wide with its aspect kept, so 550 by 300 becomes 1100 by
	/// 600, and sizes the collider to match.
	/// </summary>
	IEnumerator Image_Show(Texture texture)
	{
		Black_Object.SetActive(true);
		
		My_ADS_Object.SetActive(true);
		
		My_ADS_UI.mainTexture = texture;
		
		My_ADS_UI.MakePixelPerfect();
		
		float Percent = 1100f / My_ADS_UI.width;
		
		My_ADS_UI.width = (int)(Percent * My_ADS_UI.width);
		My_ADS_UI.height = (int)(Percent * My_ADS_UI.height);
		
		My_ADS_Collider.size = My_ADS_UI.localSize;
		
		yield return null;
		
		// After a frame, the close button is placed at minus half the image size, scaled by the
		// ratio of the scale transform's x to a fixed value, then shifted 80 on both axes and 2
		// along -z.
		My_ADS_Close_Transform.localPosition = (Vector3)My_ADS_UI.localSize * -0.5f * (My_ADS_Scale_Transform.localScale.x / 0.001199041f) + (Vector3)Vector2.one * 80 + Vector3.back * 2;
		
		// Input unlocks only now; time stays frozen until the image is closed or opened.
		ADS_Ready = true;
	}
	
	void Score_Save()
	{
		Last_Score = Score;
		StartCoroutine("Last_Score_Up");
		PlayerPrefs.SetInt("Last_Score", Last_Score);

		// A new best is saved and reported; only the highest achievement tier reached is sent, so
		// a best of 320 reports the 300 tier.
		if(Score > Best)
		{
			Evaluation_On = true;
			
			Best = Score;
			
			PlayerPrefs.SetInt("Best", Best);
			
			String_Sum.Remove(0, String_Sum.Length);
			String_Sum.Append("B ");
			String_Sum.Append(Best);
			Best_Text[0].text = String_Sum.ToString();
			Best_Text[1].text = String_Sum.ToString();
			
			Social.ReportScore(Best, GPGS.leaderboard_ranking, (bool succes) => {});
			
			if(Best >= 900)
			{
				Social.ReportProgress("YOUR_ACHIEVEMENT_900_ID", 100, (bool succes) => {});
			}
			else
			{
				if(Best >= 600)
				{
					Social.ReportProgress("YOUR_ACHIEVEMENT_600_ID", 100, (bool succes) => {});
				}
				else
				{
					if(Best >= 450)
					{
						Social.ReportProgress("YOUR_ACHIEVEMENT_450_ID", 100, (bool succes) => {});
					}
					else
					{
						if(Best >= 300)
						{
							Social.ReportProgress("YOUR_ACHIEVEMENT_300_ID", 100, (bool succes) => {});
						}
						else
						{
							if(Best >= 250)
							{
								Social.ReportProgress("YOUR_ACHIEVEMENT_250_ID", 100, (bool succes) => {});
							}
							else
							{
								if(Best >= 200)
								{
									Social.ReportProgress("YOUR_ACHIEVEMENT_200_ID", 100, (bool succes) => {});
								}
								else
								{
									if(Best >= 150)
									{
										Social.ReportProgress("YOUR_ACHIEVEMENT_150_ID", 100, (bool succes) => {});
									}
									else
									{
										if(Best >= 100)
										{
											Social.ReportProgress("YOUR_ACHIEVEMENT_100_ID", 100, (bool succes) => {});
										}
										else
										{
											if(Best >= 50)
											{
												Social.ReportProgress("YOUR_ACHIEVEMENT_50_ID", 100, (bool succes) => {});
											}
											else
											{
												if(Best >= 10)
												{
													Social.ReportProgress("YOUR_ACHIEVEMENT_10_ID", 100, (bool succes) => {});
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		// The rating prompt shows at most twice, only after a new best and once Play_Number
		// reaches 5. GS stays Over and GameState_Main stops, so the screen holds until the
		// dialog's Close or Rate returns to the start screen.
		if(Evaluation_Number < 2 && Evaluation_On && Play_Number >= 5)
		{
			Evaluation_Number++;
			
			PlayerPrefs.SetInt("Evaluation_Number", Evaluation_Number);
			
			Evaluation_Score_Number = 0;
			
			Black_Object.SetActive(true);
			
			Evaluation_Object.SetActive(true);
			
			Evaluation_UI[Evaluation_UI.Length - 1].spriteName = "Rate_None";
				
			for(int i = 0; i < Evaluation_UI.Length - 1; i++)
			{
				Evaluation_UI[i].spriteName = "Star_None";
			}
			
			Evaluation_Position_Tween.ResetToBeginning();
				
			Evaluation_Position_Tween.Play();
			
			Evaluation_Alpha_Tween.ResetToBeginning();
			
			Evaluation_Alpha_Tween.Play();
			
			StopCoroutine("GameState_Main");
		}
		else
		{
			// Without the ad purchase, game overs cycle: 1 destroys the old interstitial, 2 loads
			// a new one, and 3 shows it if loaded and restarts the count, so there is at most one
			// ad per three game overs.
			if(PlayerPrefs.GetInt("NoADS") == 0)
			{
				Over_Number++;
				
				if(Over_Number == 3)
				{
					Over_Number = 0;
					
					if(interstitial != null && interstitial.IsLoaded())
					{
						interstitial.Show();
					}
				}
				else if(Over_Number == 2)
				{
					if(interstitial == null)
					{
						RequestInterstitial();
					}
				}
				else if(Over_Number == 1)
				{
					if(interstitial != null)
					{
						interstitial.Destroy();
						
						interstitial = null;
					}
				}
				
				PlayerPrefs.SetInt("Over_Number", Over_Number);
			}
		
			State_Start();
		}
		
		Evaluation_On = false;
	}
	
	/// <summary>
	/// Records sign-in and pushes the best score and every achievement tier it reaches, unlike
	/// Score_Save, which sends only the highest.
	/// </summary>
	void GameService()
	{
		PlayerPrefs.SetInt("Social", 1);
		
		Social.ReportScore(Best, GPGS.leaderboard_ranking, (bool succes) => {});
		
		if(Best >= 10)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_10_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 50)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_50_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 100)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_100_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 150)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_150_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 200)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_200_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 250)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_250_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 300)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_300_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 450)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_450_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 600)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_600_ID", 100, (bool succes) => {});
		}
		
		if(Best >= 900)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_900_ID", 100, (bool succes) => {});
		}
	}
	
	/// <summary>
	/// Each call makes a new interstitial and starts loading it with a default request; Score_Save
	/// destroys and requests them in turn.
	/// </summary>
	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_AD_UNIT_ID";
		
		interstitial = new InterstitialAd(adUnitId);
		
		interstitial.LoadAd(createAdRequest());
	}

	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder().Build();
	}

	/// <summary>
	/// Releases both pools when this object is destroyed.
	/// </summary>
	void OnDestroy()
	{
		pool.Dispose();
		Block_pool.Dispose();
	}
	
	/// <summary>
	/// Schedules the reminder notification, waits one frame, then quits.
	/// </summary>
	IEnumerator Quit()
	{
		LocalNotification_Push();
		
		yield return null;
		
		Application.Quit();
	}
	
	/// <summary>
	/// Regaining focus during play pauses the game, but only once the opening zoom has finished.
	/// </summary>
	void OnApplicationFocus(bool Focus)
	{
		// A reminder notification is scheduled on every focus change, whether focus is gained or
		// lost.
		LocalNotification_Push();
		
		if(Focus)
		{
			if(GS == GameState.Main)
			{
				if(MainCamera.orthographicSize == 3.5f)
				{
					State_Stop();
				}
			}
		}
	}
	
	void LocalNotification_Push()
	{
		LocalNotification.SendNotification(1, 28800, "Color Jump", "Come play Color Jump!", new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty, LocalNotification.NotificationExecuteMode.Inexact);
	}
}
