/*
 * Handles taps on the hexagon board while the game is playing. A ray from camera2d picks a block,
 * a flood fill gathers same-ID neighbours into listBurst, and a group of three or more is scored
 * and handed to DestroyListBurst, while a smaller group is rejected with a power penalty. Tapping
 * a special bomb gathers that bomb's blast area into the same listBurst, locks input, freezes the
 * timer and starts a GUIManager animation that is given the list. StartBurstSpecialBomb, the
 * internal entry point for finishing such a burst, sets off any bombs caught in the list and then
 * clears it. Combo and fervor state carries across taps, based on the time since the previous tap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ControlBlock : MonoBehaviour {
	public Camera camera2d;
	/// <summary>
	/// Set in Awake to the most recently awakened instance; other code reaches this component
	/// through it.
	/// </summary>
	public static ControlBlock instance;


	/// <summary>
	/// Every special bomb tap sets this and nothing here clears it; while it is true, Update
	/// ignores taps on every block type.
	/// </summary>
	internal bool lockAction;
	internal bool IsReInitBlock;
	/// <summary>
	/// Blocks gathered for the current tap or chain. The burst and check flags on each ColorHexagon
	/// mark membership, and DestroyListBurst or TapFail empties the list.
	/// </summary>
	private List<ColorHexagon> listBurst = new List<ColorHexagon> ();
	/// <summary>
	/// Time.time of the last counted tap, compared against deltaTimeSpecial to decide whether the
	/// next tap continues the combo.
	/// </summary>
	internal float currentTime;
	float currentDeltaTime;
	/// <summary>
	/// Window in seconds that keeps a combo going: a tap 2.5 s or less after the previous one
	/// counts as continuous.
	/// </summary>
	private float deltaTimeSpecial = 2.5f;
	/// <summary>
	/// TapContinous enters fervor when countCombo reaches comboFervor + 1, which is the sixth
	/// continuous tap.
	/// </summary>
	private int comboFervor = 5;
	/// <summary>
	/// Fervor ends once countComboFerver goes past this value, so on the fifth fervor tap.
	/// </summary>
	private int maxComboFervor = 4;
	bool isCombo;
	internal int countCombo;
	private int countComboFerver;
	bool isFervor;
	/// <summary>
	/// Seconds without a tap before Update ends fervor; the same value also rearms the combo GUI
	/// countdown.
	/// </summary>
	private float timeBreakFervorWhenNoAction = 2.5f;
	private float remainTimeBreakFervorWhenNoAction;
	/// <summary>
	/// Countdown that clears the combo GUI outside fervor; it runs only while it is above zero.
	/// </summary>
	private float remainTimeClearFerverGUIWhenNoAction;
	internal Vector3 validMousePosition;

	/// <summary>
	/// Chain order stamped on burst blocks: 1 for the tapped bomb's area, and one higher for each
	/// bomb set off in a chain. DestroyListBurst resets it to 1.
	/// </summary>
	internal int currentPriority=1;

	#region Linear Bomb

	internal bool makeLinearBomb;
	internal bool burstingLinearBomb;
	/// <summary>
	/// Inclusive threshold on group size: 12 or more matched blocks outside fervor.
	/// </summary>
	int numberBlockToMakeLinearBomb = 12;

	#endregion

	#region Big Bomb

	/// <summary>
	/// Consecutive matches whose first block had currentColor; three in a row set makeBigBomb.
	/// </summary>
	int continueComboSameColor;
	int currentColor;
	internal bool makeBigBomb;
	internal bool startBurstBigBomb;
	internal bool endEffectBigBomb;
	internal bool burstingBigBomb;
	int limitComboToMakeBigBomb=3;

	#endregion

	#region Color Bomb

	internal bool makeColorBomb;
	internal bool burstingColorBomb;
	internal int powerLostPerSecond=2;
	internal int powerLostPerTapFail=15;
	internal int powerPerStep=2;
	/// <summary>
	/// One counter per colour ID 1 to 5, stored at index ID-1; BurstColorBomb fills it.
	/// </summary>
	int[] listCountPerColor = new int[5];

	#endregion

	#region Paint Bomb

	internal bool makePaintBomb;
	internal bool lockActionWhenPainting;
	internal bool burstingPaintBomb;

	#endregion

	#region Clock Bomb

	internal bool makeClockBomb=true;
	internal int numberClockBombPerGame=1;
	internal int numberBonusSeconds=5;
	internal int numberSecondToDisappear=5;
	public List<int> timeToAppear;
	/// <summary>
	/// Random.Range with ints excludes the maximum, so appearance seconds run from 6 to 54.
	/// </summary>
	internal int minSecondRandom=6;
	internal int maxSecondRandom = 55;
	internal bool burstingClockBomb;

	#endregion

	#region ColorSplash Bomb

	internal bool makeColorSplashBomb;
	internal bool burstingColorSplashBomb;
	/// <summary>
	/// Percent chance, rolled against Random.Range(0, 100), which yields 0 to 99; a value of 10
	/// means 10 in 100.
	/// </summary>
	internal int colorSplashProbability=10;
	/// <summary>
	/// The group must be strictly larger than this, so 11 blocks or more.
	/// </summary>
	internal int numberBlockToMakeColorSplashBomb=10;

	#endregion

	#region Color Out Bomb

	internal bool makeColorOutBomb;
	internal bool burstingColorOutBomb;
	internal int colorOutProbability=10;
	internal int numberBlockToMakeColorOutBomb=10;

	#endregion

	#region Bonus Bomb

	internal bool makeBonusBomb;
	internal bool destroyBonusBomb;
	/// <summary>
	/// Percent chance per successful match. At its default of 0, the roll in MakeBonusBomb never
	/// passes.
	/// </summary>
	internal int bonusProbability;
	internal int scoreBonusMultiple=2;
	internal bool burstingBonusBomb;

	#endregion

	internal float timeBetweenCombo=0.2f;
	internal bool freezeTimer;
	void Awake(){
		instance=this;
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.instance.gameState != GameState.Playing) {
			return;
		}
	
	
		// Fervor lapses after timeBreakFervorWhenNoAction seconds without a counted tap; TapFerver
		// refills this countdown on each fervor tap.
		if(isFervor){
			remainTimeBreakFervorWhenNoAction-=Time.deltaTime;
			if(remainTimeBreakFervorWhenNoAction<=0){
				isFervor=false;
				countCombo=0;
				countComboFerver=0;
				remainTimeBreakFervorWhenNoAction=timeBreakFervorWhenNoAction;
				EffectManager.instance.DestroyEffect(Effects.Fever);
				GUIManager.instance.ClearFerverGUI();
			}
		}else{
			// Outside fervor, this countdown runs only after TapContinous has armed it. When it
			// reaches zero the combo count and GUI are cleared, so the next tap starts a new
			// combo.
			if(remainTimeClearFerverGUIWhenNoAction>0){
			remainTimeClearFerverGUIWhenNoAction-=Time.deltaTime;
				if(remainTimeClearFerverGUIWhenNoAction<=0){
					countCombo=0;
					isCombo=false;
					GUIManager.instance.ClearFerverGUI();
				}
			}
		}
	
	
	
		// Each new touch is handled separately, so two touches that begin in one frame count as
		// two taps.
		foreach (Touch t in Input.touches){
			

			
			if ( Input.touchCount > 0 && t.phase == TouchPhase.Began ){
				
				Ray ray = camera2d.ScreenPointToRay (t.position);
				RaycastHit hit;
				
				// Casts against 3D colliders up to 1000 units from the 2D camera.
				if (Physics.Raycast (ray, out hit, 1000)) {
					
					if(hit.collider.tag=="Block"){

						ColorHexagon cHex=hit.collider.gameObject.GetComponent<ColorHexagon>();

						
						// Plain, bonus and clock blocks start a match by flood fill; every other
						// block type is handled by the bomb branches below.
						if(!lockAction && !lockActionWhenPainting){
							if(cHex.blockType==BlockType.None || cHex.blockType==BlockType.BonusBomb || cHex.blockType==BlockType.ClockBomb){
								if(GameManager.instance.gameState==GameState.Playing){
						
										CheckCanburst(cHex);

									// Fervor only enlarges a group that already holds three or
									// more blocks.
									if(isFervor){
									CheckburstFervor();
									}
						
								
									// Order matters. CheckTapType can switch isFervor on before
									// the Make methods read it, and DestroyListBurst must run last
									// because it clears the listBurst they measure. Example: a
									// 12-block match outside fervor sets makeLinearBomb and adds
									// (12-2)*2 = 20 power.
									if(listBurst.Count >= 3){
										CheckTapType ();
										MakeLinearBomb();
										MakeBigBomb();
										MakeColorBomb();
										MakeColorSplashBomb();
										MakeColorOutBomb();
										MakeBonusBomb();
										DestroyListBurst ();
									}else{
										TapFail();
									}
									// Skips the bomb branches for this touch once it has been
									// handled as a match.
									continue;
								}
							}
						}
					
						// Each bomb type sets off its own area. These branches only run while
						// input is unlocked, and the first one that fires sets lockAction, so
						// later touches in the same frame are ignored.
						if(hit.collider.tag=="Block" && !lockAction && !lockActionWhenPainting && cHex.blockType==BlockType.LinearBomb && GameManager.instance.gameState==GameState.Playing){
							CheckTapType ();
							BurstLinearBomb(cHex);
						}else if(hit.collider.tag=="Block" && !lockAction && !lockActionWhenPainting && cHex.blockType==BlockType.BigBomb && GameManager.instance.gameState==GameState.Playing){
							CheckTapType ();
							BurstBigBomb(cHex);
						}else if(hit.collider.tag=="Block" && !lockAction && !lockActionWhenPainting && cHex.blockType==BlockType.ColorBomb && GameManager.instance.gameState==GameState.Playing){
							CheckTapType ();
							BurstColorBomb(cHex);
						}else if(hit.collider.tag=="Block" && !lockAction && !lockActionWhenPainting && cHex.blockType==BlockType.ColorSplashBomb && GameManager.instance.gameState==GameState.Playing){
							CheckTapType ();
							BurstColorSplashBomb(cHex);
						}else if(hit.collider.tag=="Block" && !lockAction && !lockActionWhenPainting && cHex.blockType==BlockType.ColorOutBomb && GameManager.instance.gameState==GameState.Playing){
							CheckTapType ();
							BurstColorOutBomb(cHex);
						}
					
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Classifies a tap by the time since the last counted tap. The first tap of a combo only
	/// starts the clock; a tap within deltaTimeSpecial advances the combo or fervor count; a later
	/// tap resets everything. Example: taps at 10.0 s and 11.8 s are 1.8 s apart, so the second one
	/// counts as continuous.
	/// </summary>
	void CheckTapType(){
		if(!isCombo){
			currentTime=Time.time;
			isCombo=true;
			if(!isFervor){
				AudioManager.instance.PlaySoundEffect(SoundEffects.InRows, 0);
			}
			else{
				AudioManager.instance.PlaySoundEffect(SoundEffects.DestroyBlockFever);
			}
		}else{ 
			currentDeltaTime=Time.time-currentTime;
			if(currentDeltaTime<=deltaTimeSpecial){
				if(!isFervor){
					TapContinous();
				}else{
					TapFerver();
				}
				
			}else{
				TapNormal();
			}	
			currentTime=Time.time;
		}
	}
	
	/// <summary>
	/// Example: with comboFervor at 5, the sixth continuous tap enters fervor. Clearing isCombo
	/// sends the next tap into the first branch of CheckTapType, which restarts the clock with the
	/// fervor sound; the taps after that go to TapFerver.
	/// </summary>
	void TapContinous(){
		countCombo++;
		GUIManager.instance.ShowFerverGUI(countCombo);
		remainTimeClearFerverGUIWhenNoAction=timeBreakFervorWhenNoAction;
		if(countCombo>=comboFervor+1){
			isFervor=true;
			isCombo=false;
			remainTimeBreakFervorWhenNoAction=timeBreakFervorWhenNoAction;
			AudioManager.instance.PlaySoundEffect(SoundEffects.StartFever);
			EffectManager.instance.CreateEffect(Effects.Fever);
			GUIManager.instance.BlinkFerverGUI ();
		}
	}
	
	/// <summary>
	/// Counts fervor taps; the fifth one (5 &gt; maxComboFervor 4) ends fervor and zeroes both
	/// counters. The no-action countdown is refilled either way, and it has no effect once isFervor
	/// is false.
	/// </summary>
	void TapFerver(){
		countComboFerver++;
		AudioManager.instance.PlaySoundEffect(SoundEffects.DestroyBlockFever);
		if(countComboFerver>maxComboFervor){
			isFervor=false;
			countComboFerver=0;
			countCombo=0;
			EffectManager.instance.DestroyEffect(Effects.Fever);
			GUIManager.instance.ClearFerverGUI();
		}
		remainTimeBreakFervorWhenNoAction=timeBreakFervorWhenNoAction;
	}
	
	/// <summary>
	/// A tap that comes too late to continue drops combo and fervor and starts over; CheckTapType
	/// still stamps currentTime afterwards.
	/// </summary>
	void TapNormal(){
		countCombo=0;
		isCombo=false;
		isFervor=false;
		AudioManager.instance.PlaySoundEffect(SoundEffects.InRows, 0);
		EffectManager.instance.DestroyEffect(Effects.Fever);
		GUIManager.instance.ClearFerverGUI();
	}
	
	/// <summary>
	/// Handles a group below three: combo and fervor are lost and power drops by
	/// powerLostPerTapFail. Each gathered block has burst and check cleared so later fills can pick
	/// it again, and it flashes as failed.
	/// </summary>
	void TapFail(){

		
		isCombo=false;
		countCombo=0;
		isFervor=false;
		GUIManager.instance.ClearFerverGUI();
		for(int i=0;i<listBurst.Count;i++){
			listBurst[i].burst=false;
			listBurst[i].check=false;
			StartCoroutine(SelectFail(listBurst[i]));
		}
		listBurst.Clear ();
		GameManager.instance.power-=powerLostPerTapFail;
		EffectManager.instance.DestroyEffect(Effects.Fever);
	}
	
	void MakeLinearBomb(){
		if(listBurst.Count>=numberBlockToMakeLinearBomb && !isFervor){
			makeLinearBomb=true;
		}
	}
	
	/// <summary>
	/// Counts consecutive matches whose first gathered block shares an ID. Example with limit 3:
	/// red starts the count at 1, a second red makes 2, and a third red sets makeBigBomb and resets
	/// to 0; a blue in between restarts the count at 1 with blue. A new run only begins outside
	/// fervor, but a run already under way keeps counting during fervor.
	/// </summary>
	void MakeBigBomb(){
		if(continueComboSameColor==0){
			if(!isFervor){
				currentColor=listBurst[0].ID;
				continueComboSameColor++;
			}
		}
		else if(continueComboSameColor<(limitComboToMakeBigBomb-1)){
			if(listBurst[0].ID==currentColor){
				continueComboSameColor++;
			}else{
				currentColor=listBurst[0].ID;
				continueComboSameColor=1;
			}
		}
		else{
			if(listBurst[0].ID==currentColor){
				makeBigBomb=true;
				continueComboSameColor=0;
			}else{
				currentColor=listBurst[0].ID;
				continueComboSameColor=1;
			}
		}
	}
	
	/// <summary>
	/// Power grows with the group size beyond two: a 5-block match adds (5-2)*2 = 6.
	/// </summary>
	void MakeColorBomb(){
		if(!isFervor){
			 
			 GameManager.instance.power+=(listBurst.Count-2)*powerPerStep;

		}
	}

	void MakeColorSplashBomb(){
		if(listBurst.Count>numberBlockToMakeColorSplashBomb && !isFervor){
			int percent=Random.Range(0, 100);
			if(percent<colorSplashProbability){
				makeColorSplashBomb=true;
			}
		}
	}

	void MakeColorOutBomb(){
		if(listBurst.Count>numberBlockToMakeColorOutBomb && !isFervor){
			int percent=Random.Range(0, 100);
			if(percent<colorOutProbability){
				makeColorOutBomb=true;
			}
		}
	}
	/// <summary>
	/// The fervor check comes after the roll, so a random number is drawn even during fervor.
	/// </summary>
	void MakeBonusBomb(){
		int percent=Random.Range(0, 100);
		if(percent<bonusProbability && !isFervor){
			makeBonusBomb=true;
		}
	}
	/// <summary>
	/// On a bomb tap, freezes the timer, locks input and gathers the blast along every neighbour
	/// direction. It then dims every block outside the blast and starts the animation coroutine
	/// with listBurst, leaving the list filled.
	/// </summary>
	void BurstLinearBomb(ColorHexagon colorHexagon){
		freezeTimer=true;
		lockAction = true;
		AudioManager.instance.PauseSound(SoundEffects.TimeOut);
		for(int i=0;i<colorHexagon.adjacentItems.Length;i++){
			BurstLinearBomb(colorHexagon, i, currentPriority);
		}
		ShowPossibleBurstBlock(true);
		StartCoroutine(GUIManager.instance.PlayAnimMagnet(colorHexagon.indexInColumn, colorHexagon.myColumnScript.columnIndex, colorHexagon, currentPriority, BlockType.LinearBomb, listBurst)) ;
	}
	
	/// <summary>
	/// Same sequence as the linear bomb, but with a two-ring blast and the hammer animation.
	/// </summary>
	void BurstBigBomb(ColorHexagon colorHexagon){
	freezeTimer=true;
		lockAction = true;
		AudioManager.instance.PauseSound(SoundEffects.TimeOut);
		BurstBigBomb(colorHexagon, currentPriority);
		ShowPossibleBurstBlock(true);
		StartCoroutine(GUIManager.instance.PlayAnimHammer(colorHexagon.indexInColumn, colorHexagon.myColumnScript.columnIndex, colorHexagon, currentPriority, BlockType.BigBomb, listBurst)) ;
	}
	
	void BurstColorBomb(ColorHexagon colorHexagon){
	freezeTimer=true;
		lockAction = true;
		AudioManager.instance.PauseSound(SoundEffects.TimeOut);
		BurstColorBomb(colorHexagon, currentPriority);
		ShowPossibleBurstBlock(true);
		StartCoroutine(GUIManager.instance.PlayAnimHammer(colorHexagon.indexInColumn, colorHexagon.myColumnScript.columnIndex, colorHexagon, currentPriority, BlockType.ColorBomb, listBurst)) ;
	}

	void BurstColorSplashBomb(ColorHexagon colorHexagon){
		freezeTimer=true;
		lockAction = true;
		AudioManager.instance.PauseSound(SoundEffects.TimeOut);
		BurstColorSplashBomb(colorHexagon, currentPriority);
		ShowPossibleBurstBlock(true);
		StartCoroutine(GUIManager.instance.PlayAnimHammer(colorHexagon.indexInColumn, colorHexagon.myColumnScript.columnIndex, colorHexagon, currentPriority, BlockType.ColorSplashBomb, listBurst)) ;
	}

	void BurstColorOutBomb(ColorHexagon colorHexagon){
		freezeTimer=true;
		lockAction = true;
		AudioManager.instance.PauseSound(SoundEffects.TimeOut);
		BurstColorOutBomb(colorHexagon, currentPriority);
		ShowPossibleBurstBlock(true);
		StartCoroutine(GUIManager.instance.PlayAnimHammer(colorHexagon.indexInColumn, colorHexagon.myColumnScript.columnIndex, colorHexagon, currentPriority, BlockType.ColorOutBomb, listBurst)) ;
	}
	
	/// <summary>
	/// Shifts a screen position so the screen centre becomes the origin. Example: on a 1920x1080
	/// screen, (1000, 600) becomes (40, 60). The halves use integer division, so an odd width of
	/// 1081 subtracts 540.
	/// </summary>
	Vector3 ConvertToValidPosition(Vector3 pos){
		return new Vector3(pos.x-(Screen.width/2),pos.y-(Screen.height/2),pos.z);
	}
	
	/// <summary>
	/// Depth-first flood fill over neighbours that have the same ID and are plain, bonus or clock
	/// blocks. The check flag marks visited blocks so each is added once. The first condition only
	/// ever adds the tapped block, because neighbours are marked before the recursive call. Same-ID
	/// bomb blocks stop the fill.
	/// </summary>
	void CheckCanburst(ColorHexagon po){

		if(!po.burst && !po.check){
			po.burst=true;
			po.check=true;
			listBurst.Add(po);
		}

		for(int i=0;i<po.adjacentItems.Length;i++){
			if(po.adjacentItems[i]!=null && po.adjacentItems[i].ID==po.ID
			   && !po.adjacentItems[i].check){
				if(po.adjacentItems[i].blockType==BlockType.None || po.adjacentItems[i].blockType==BlockType.BonusBomb || po.adjacentItems[i].blockType==BlockType.ClockBomb){
					po.adjacentItems[i].burst=true;
					po.adjacentItems[i].check=true;
					
					listBurst.Add(po.adjacentItems[i]);
					CheckCanburst(po.adjacentItems[i]);
				}
				
			}
		}

	}
	
	/// <summary>
	/// Adds one ring of plain neighbours of any colour around the group. It iterates a copy so the
	/// new blocks do not spread further, and it skips neighbours already burst so nothing is added
	/// twice.
	/// </summary>
	void CheckburstFervor(){
		if(listBurst.Count>=3){
			List<ColorHexagon> temp=new List<ColorHexagon>(listBurst);
			for(int i=0;i<temp.Count;i++)
			{
				for(int j=0;j<temp[i].adjacentItems.Length;j++){
					if(temp[i].adjacentItems[j]!=null && !temp[i].adjacentItems[j].burst && temp[i].adjacentItems[j].blockType==BlockType.None){
						temp[i].adjacentItems[j].burst=true;
						temp[i].adjacentItems[j].check=true;
						
						listBurst.Add(temp[i].adjacentItems[j]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finishes a bomb burst. It restores the dimmed blocks, extends the combo window by
	/// effectTime, and sets off bombs caught in the list. It then marks and clears the list;
	/// chaining must come first because DestroyListBurst empties listBurst.
	/// </summary>
	internal void StartBurstSpecialBomb(ColorHexagon po, int priority, BlockType blockType, float effectTime){
		ShowPossibleBurstBlock(false);
		ContinueCombo (effectTime);
		BurstSpecialItemInListBurst (po);
		DestroyListBurst ();
	}
	
	/// <summary>
	/// Walks in one fixed direction: adIndex picks the same neighbour slot at every step, which
	/// gives a straight line. The walk stops at a missing neighbour or one already checked. Paint
	/// bombs are not added, and because their check stays false, the walk passes through them.
	/// </summary>
	void BurstLinearBomb(ColorHexagon po, int adIndex, int priority){
		if(!po.burst && po.blockType!=BlockType.PaintBomb){
			po.burst=true;
			po.check=true;
			po.priority=priority;
			listBurst.Add(po);
		}

		if(adIndex<po.adjacentItems.Length && po.adjacentItems[adIndex]!=null && !po.adjacentItems[adIndex].check){
			BurstLinearBomb(po.adjacentItems[adIndex], adIndex,priority);	
		}
	}
	
	/// <summary>
	/// Adds the bomb, its neighbours and their neighbours, a two-ring area. Neighbours are added
	/// only if unchecked, and priority is stamped only on blocks not yet burst, so blocks claimed
	/// by an earlier bomb keep their lower priority.
	/// </summary>
	void BurstBigBomb(ColorHexagon po, int priority){
		if(!po.burst && po.blockType!=BlockType.PaintBomb){
			po.burst=true;
			po.check=true;
			po.priority=priority;
			listBurst.Add(po);
		}

		for(int i=0;i<po.adjacentItems.Length;i++){
			if(po.adjacentItems[i]!=null){
				if(!po.adjacentItems[i].burst){
					po.adjacentItems[i].burst=true;
					po.adjacentItems[i].priority=priority;
					if(!po.adjacentItems[i].check){
						po.adjacentItems[i].check=true;
						listBurst.Add(po.adjacentItems[i]);
					}
				}
				for(int j=0;j<po.adjacentItems[i].adjacentItems.Length;j++){
					if(po.adjacentItems[i].adjacentItems[j]!=null){
						if(!po.adjacentItems[i].adjacentItems[j].burst){
							po.adjacentItems[i].adjacentItems[j].burst=true;
						po.adjacentItems[i].adjacentItems[j].priority=priority;	
							if(!po.adjacentItems[i].adjacentItems[j].check){
								po.adjacentItems[i].adjacentItems[j].check=true;
								listBurst.Add(po.adjacentItems[i].adjacentItems[j]);
						}
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Targets the colour with the most unburst blocks on the board (IDs 1 to 5) and adds every
	/// unburst block of that colour. Because of &gt;=, ties go to the higher ID; counts [4, 7, 2,
	/// 7, 1] pick index 3, which is ID 4. Blocks added this way get burst set but not check.
	/// </summary>
	void BurstColorBomb(ColorHexagon po, int priority){
		if(!po.burst){
			po.burst=true;
			po.check=true;
			po.priority=priority;
			listBurst.Add(po);
		}

		// Counted afresh for each bomb, so a chained bomb does not add to an earlier bomb's counts.
		listCountPerColor=new int[5];
		for(int i=0;i<ColumnManager.instance.gameColumns.Length;i++){
			for(int j=0;j<ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count;j++){
				if(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].ID <=5 && !ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].burst){
					listCountPerColor[ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].ID-1]++;
				}
			}
		}
		int max=0;
		int maxIndex=0;
		for(int i=0;i<listCountPerColor.Length;i++){
			if(listCountPerColor[i]>=max){
				max=listCountPerColor[i];
				maxIndex=i;
			}
		}
		for(int i=0;i<ColumnManager.instance.gameColumns.Length;i++){
			for(int j=0;j<ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count;j++){
				if(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].ID==maxIndex+1 && !ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].burst){
					ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].burst=true;
					ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].priority=priority;
					listBurst.Add(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
				}
			}
		}

	}

	
	/// <summary>
	/// Coroutine that stops the hint, waits 0.2 s, then has GameOperations repaint.
	/// </summary>
	internal IEnumerator BurstPaintBomb(ColorHexagon po){
		GameOperations.instance.StopShowingHint();
		yield return new WaitForSeconds(0.2f);

		GameOperations.instance.ChangeItemPaint();
	}

	/// <summary>
	/// Covers three rings around the bomb, restricted to the bomb's own ID. Each level adds
	/// matching unburst blocks but still walks through non-matching ones to reach the next ring.
	/// </summary>
	void BurstColorSplashBomb(ColorHexagon po, int priority){
		if(!po.burst){
			po.burst=true;
			po.check=true;
			po.priority=priority;
			listBurst.Add(po);
		}
		for(int i=0;i<po.adjacentItems.Length;i++){
			if(po.adjacentItems[i]!=null){
				if(po.adjacentItems[i].ID==po.ID  && !po.adjacentItems[i].burst){
					po.adjacentItems[i].burst=true;
					po.adjacentItems[i].priority=priority;
					if(!po.adjacentItems[i].check){	
						po.adjacentItems[i].check=true;
						listBurst.Add(po.adjacentItems[i]);
					}
				}
				for(int j=0;j<po.adjacentItems[i].adjacentItems.Length;j++){
					if(po.adjacentItems[i].adjacentItems[j]!=null){
						if(po.adjacentItems[i].adjacentItems[j].ID==po.ID && !po.adjacentItems[i].adjacentItems[j].burst){
							po.adjacentItems[i].adjacentItems[j].burst=true;
							po.adjacentItems[i].adjacentItems[j].priority=priority;
							if(!po.adjacentItems[i].adjacentItems[j].check){
								po.adjacentItems[i].adjacentItems[j].check=true;
								listBurst.Add(po.adjacentItems[i].adjacentItems[j]);
							}
						}
						for(int k=0;k<po.adjacentItems[i].adjacentItems[j].adjacentItems.Length;k++){
							if(po.adjacentItems[i].adjacentItems[j].adjacentItems[k]!=null){
								if(po.adjacentItems[i].adjacentItems[j].adjacentItems[k].ID==po.ID && !po.adjacentItems[i].adjacentItems[j].adjacentItems[k].burst){
									po.adjacentItems[i].adjacentItems[j].adjacentItems[k].burst=true;
									po.adjacentItems[i].adjacentItems[j].adjacentItems[k].priority=priority;	
									if(!po.adjacentItems[i].adjacentItems[j].adjacentItems[k].check){
										po.adjacentItems[i].adjacentItems[j].adjacentItems[k].check=true;
										listBurst.Add(po.adjacentItems[i].adjacentItems[j].adjacentItems[k]);
									}
								}
							}
						}
						
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Adds every unburst block on the board that has the bomb's ID.
	/// </summary>
	void BurstColorOutBomb(ColorHexagon po, int priority){
		if(!po.burst){
			po.burst=true;
			po.check=true;
			po.priority=priority;
			listBurst.Add(po);
		}
		for(int i=0;i<ColumnManager.instance.gameColumns.Length;i++){
			for(int j=0;j<ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count;j++){
				if(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].ID ==po.ID && !ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].burst){
					ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].burst=true;
					ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].priority=priority;
					listBurst.Add(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
				}
			}
		}

	}

	#region Clock Bomb

	/// <summary>
	/// Draws one appearance second per clock bomb and stores them largest first; draws of 12 and 40
	/// give [40, 12].
	/// </summary>
	internal void RandomClockBomb(){
		timeToAppear=new List<int>();
		for(int i=0;i<numberClockBombPerGame;i++){
			int second=Random.Range(minSecondRandom, maxSecondRandom);
			timeToAppear.Add(second);
		}
		timeToAppear=timeToAppear.OrderByDescending (x => x).ToList();
	}

	#endregion


	/// <summary>
	/// Flashes the block as failed for 0.3 s, then unselects it.
	/// </summary>
	IEnumerator SelectFail(ColorHexagon po){
		po.SelectFail();
		yield return new WaitForSeconds(0.3f);
		po.UnSelectMe();
	}

	/// <summary>
	/// Dims (show true) or restores every block outside listBurst. List.Contains makes this a
	/// linear scan for each block.
	/// </summary>
	void ShowPossibleBurstBlock(bool show){
		for(int i=0;i<ColumnManager.instance.gameColumns.Length;i++){
			for(int j=0;j<ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count;j++){
				if(!listBurst.Contains(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j])){
					if(show){
						ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].SelectFail();
					}else{
						ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].UnSelectMe();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Marks every gathered block with SelectMe and records the tap position relative to the screen
	/// centre. It then asks GameOperations to check the board while listBurst still holds the
	/// group. Only after that are the list, colour counts and priority reset; the flags on the
	/// blocks themselves stay as set.
	/// </summary>
	void DestroyListBurst(){
		
		
		for(int i=0;i<listBurst.Count;i++){
			listBurst[i].SelectMe();
		}
		
		validMousePosition=ConvertToValidPosition(Input.mousePosition);
		
		GameOperations.instance.StopShowingHint();
		GameOperations.instance.CheckBoardState ();
		
		listBurst.Clear ();
		for(int i=0;i<listCountPerColor.Length;i++){
			listCountPerColor[i]=0;
		}

		currentPriority=1;
	}
	
	/// <summary>
	/// Refreshes the combo clock only within the window. Outside it, currentTime is left alone, so
	/// the next tap resolves as a normal tap.
	/// </summary>
	void ContinueCombo(){
		currentDeltaTime=Time.time-currentTime;
		if(currentDeltaTime<=deltaTimeSpecial){
		currentTime=Time.time;
		}
	}

	/// <summary>
	/// Same, with the window stretched by the bomb's effect time; an effectTime of 1.5 allows 2.5 +
	/// 1.5 = 4 s since the last tap.
	/// </summary>
	void ContinueCombo(float effectTime){
		currentDeltaTime=Time.time-currentTime;
		
		if(currentDeltaTime<=deltaTimeSpecial+effectTime){
			currentTime=Time.time;
		}
		
	}
	
	/// <summary>
	/// Sets off bombs caught in listBurst. The loop re-reads Count, so blocks appended by a chained
	/// bomb are visited too and chains cascade. Each chained bomb raises currentPriority by one; a
	/// linear bomb at 1 that catches a big bomb gives it 2. Clearing check lets later linear walks
	/// pass through gathered blocks, while burst still stops them being added again.
	/// </summary>
	void BurstSpecialItemInListBurst(ColorHexagon po){
		for(int i=0;i<listBurst.Count;i++){
			listBurst[i].check=false;
			if(listBurst[i]!=po){
				switch(listBurst[i].blockType){
				case BlockType.LinearBomb:
					currentPriority++;
					listBurst[i].priority=currentPriority;
					for(int j=0;j<listBurst[i].adjacentItems.Length;j++){
						BurstLinearBomb(listBurst[i], j,currentPriority);
					}
					break;
				case BlockType.BigBomb:
					currentPriority++;
					listBurst[i].priority=currentPriority;
					BurstBigBomb(listBurst[i],currentPriority);
					break;
				case BlockType.ColorBomb:
					currentPriority++;
					listBurst[i].priority=currentPriority;
					BurstColorBomb(listBurst[i],currentPriority);
					break;
				case BlockType.PaintBomb:
					break;
				case BlockType.ClockBomb:
					break;
				case BlockType.ColorSplashBomb:
					currentPriority++;
					listBurst[i].priority=currentPriority;
					BurstColorSplashBomb(listBurst[i],  currentPriority);
					break;
				case BlockType.ColorOutBomb:
					currentPriority++;
					listBurst[i].priority=currentPriority;
					BurstColorOutBomb(listBurst[i],  currentPriority);
					break;	
				case BlockType.BonusBomb:
					break;	
				case BlockType.None:
					break;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Sets off every bomb still on the board. Each bomb's area is gathered at currentPriority and
	/// its chain is run through the whole list; one DestroyListBurst at the end marks everything.
	/// Types without a case, such as paint, clock and bonus, are skipped.
	/// </summary>
	internal void BurstAllSpecialItemRemaining(){
		
		for(int i=0;i<ColumnManager.instance.gameColumns.Length;i++){
			for(int j=0;j<ColumnManager.instance.gameColumns[i].ColorHexagonsList.Count;j++){
				
				switch(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].blockType){
				case BlockType.LinearBomb:
					for(int k=0;k<ColumnManager.instance.gameColumns[i].ColorHexagonsList[j].adjacentItems.Length;k++){
						BurstLinearBomb(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j], k, currentPriority);
					}
					BurstSpecialItemInListBurst(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
					break;
				case BlockType.BigBomb:
					BurstBigBomb(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j], currentPriority);
					BurstSpecialItemInListBurst(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
					break;
				case BlockType.ColorBomb:
					BurstColorBomb(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j], currentPriority);
					BurstSpecialItemInListBurst(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
					break;
				case BlockType.ColorSplashBomb:
					BurstColorSplashBomb(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j],  currentPriority);
					BurstSpecialItemInListBurst(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
					break;
				case BlockType.ColorOutBomb:
					BurstColorOutBomb(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j],  currentPriority);
					BurstSpecialItemInListBurst(ColumnManager.instance.gameColumns[i].ColorHexagonsList[j]);
					break;
				case BlockType.None:
					break;
				}
				
			}
		}

		DestroyListBurst ();
	}
	
	
}
