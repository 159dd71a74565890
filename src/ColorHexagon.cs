/*
 * A hexagonal grid piece that holds a color ID and a block type, tests whether a match can be made
 * through its neighbours, and handles its own removal, hiding, showing and sprite changes. Start
 * caches the Shadow, Fail and Sprite children and creates six empty neighbour slots, so
 * isMovePossible finds no chain until those slots are assigned. DestroyMe and ReInitMe share the
 * isDestroyed flag, so each piece is counted and removed once. DestroyMe also applies bonus and
 * clock effects through the ControlBlock and GameManager singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ColorHexagon : MonoBehaviour
{
    public BlockType blockType;
    public SpecialBlock specialBlock;
    #region PUBLIC_MEMBERS
    public bool burst=false;
    public bool check=false;
    public bool checkBurst=false;
    public bool hint;
    public bool checkHint=false;
    public bool checkRandom=false;
	#endregion
	
	internal ColumnScript myColumnScript;
    internal TutorialColumnScript myTutorialColumnScript;
	internal int indexInColumn;

    public ColorHexagon[] adjacentItems;
    public int priority = 0;


    public bool isSelected = false;

    public int itemId;
    public Vector3 initialScale;
    public int ID;
    public int oldID;
    static ColorHexagon parentCallingScript;
    #region PRIVATE_MEMBERS
    bool isDestroyed = false;
    private GameObject shadow;
    private TweenAlpha tweenAlphaShadow;
    private GameObject fail;
    private UISprite sprite;
	#endregion
	
	#region FUNCTIONS
	
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

        itemId = GetInstanceID();
        // Six slots, one per hexagon side; isMovePossible skips empty slots through its null
        // checks.
        adjacentItems = new ColorHexagon[6];

        // The later null checks on shadow, fail and sprite only matter for calls made before Start
        // has run.
        shadow = transform.Find("Shadow").gameObject;
        tweenAlphaShadow = shadow.GetComponent<TweenAlpha>();
        fail = transform.Find("Fail").gameObject;
        sprite = transform.Find("Sprite").gameObject.GetComponent<UISprite>();



    }
	
	#region actions
	
    /// <summary>
    /// The special bombs in the second case group return true at once. Every other type looks for a
    /// chain of three: a same-ID plain neighbour that has its own same-ID plain neighbour other
    /// than this piece. Example: in A(2)-B(2)-C(2), A finds B, and B finds C, so the result is
    /// true. With only A and B, B's sole match is A, whose checkBurst is true, so the result is
    /// false.
    /// </summary>
    internal bool isMovePossible()
    {

	    // This marks the piece so the inner loop does not count the path back to it, and every
	    // return resets it to false.
	    checkBurst = true;

        switch (blockType)
        {
            case BlockType.None:
		    case BlockType.ClockBomb:
		    case BlockType.PaintBomb:
		    case BlockType.BonusBomb:
                
			break;
			case BlockType.ColorBomb:
		    case BlockType.LinearBomb:
 
		    case BlockType.BigBomb:
		    case BlockType.ColorSplashBomb:
		    case BlockType.ColorOutBomb:
			checkBurst = false;
			return true;
        }

        for (int i = 0; i < adjacentItems.Length; i++)
        {

            if (adjacentItems[i] && adjacentItems[i].ID == ID && adjacentItems[i].blockType== BlockType.None )
            {

                for (int j = 0; j < adjacentItems[i].adjacentItems.Length; j++)
                {

                    if (adjacentItems[i].adjacentItems[j] && adjacentItems[i].adjacentItems[j].ID == adjacentItems[i].ID && !adjacentItems[i].adjacentItems[j].checkBurst && adjacentItems[i].adjacentItems[j].blockType == BlockType.None)
                    {
				        checkBurst = false;
                        return true;

                    }

                }

            }

        }


	    checkBurst = false;
        return false;
    }


    /// <summary>
    /// The isDestroyed guard makes repeat calls do nothing, so the popped-in-a-row counter rises
    /// once per piece. A BonusBomb raises a ControlBlock flag, and a ClockBomb adds ControlBlock's
    /// bonus seconds to the GameManager timer.
    /// </summary>
    internal void DestroyMe()
    {
		if(isDestroyed)
		return;
	
			isDestroyed = true;
			GameManager.numberOfItemsPoppedInaRow++;


  
     
            if (blockType == BlockType.BonusBomb)
            {
                ControlBlock.instance.destroyBonusBomb = true;
            }

            if (blockType == BlockType.ClockBomb)
            {
                GameManager.instance.time += ControlBlock.instance.numberBonusSeconds;

            }

		
		// While a big bomb bursts, the piece slides 300 units down over five seconds and DestObj
		// removes it afterwards. Otherwise a star particle is spawned and the piece is destroyed
		// at once.
		if(ControlBlock.instance.burstingBigBomb)
		{
            iTween.MoveTo(gameObject, new Vector3(transform.localPosition.x, transform.localPosition.y - 300f, transform.localPosition.z), 5f);
			
			StartCoroutine(DestObj());
		}
		else
		{
		    // Color IDs count from 1 into starParticles. With five entries, ID 3 uses entry 2 and
		    // ID 7 falls back to entry 0.
		    if (ID <= GamePrefabs.instance.starParticles.Length)
            {
                GameObject particle = (GameObject)Instantiate(GamePrefabs.instance.starParticles[ID - 1]);

                particle.transform.localPosition = transform.position;
            }

            else
            {
                GameObject particle = (GameObject)Instantiate(GamePrefabs.instance.starParticles[0]);

                particle.transform.localPosition = transform.position;
            }
			
			Dest();
		}
    }

    /// <summary>
    /// This uses the same one-time guard and counter as DestroyMe, but without bomb effects,
    /// particles or a delay.
    /// </summary>
    internal void ReInitMe()
    {
        if (isDestroyed)
            return;

        isDestroyed = true;
        GameManager.numberOfItemsPoppedInaRow++;

        Dest();
    }

    
    /// <summary>
    /// The five-second wait matches the length of the move tween started in DestroyMe.
    /// </summary>
    IEnumerator DestObj()
    {

        yield return new WaitForSeconds(5f);
		iTween.Stop(gameObject);
        Destroy(gameObject);
    }
	
    void Dest()
    {

		iTween.Stop(gameObject);
        Destroy(gameObject);
    }
	
	/// <summary>
	/// This fades the shadow in. StopAnimating rewinds the tween so the next Animate starts from
	/// the beginning.
	/// </summary>
	internal void Animate()
    {
		if(shadow != null)
		{
		shadow.SetActive(true);
		tweenAlphaShadow.enabled = true;
		tweenAlphaShadow.PlayForward();
		}
    }
	
	internal void StopAnimating()
    {
		if(shadow != null)
		{
		tweenAlphaShadow.ResetToBeginning();
		tweenAlphaShadow.enabled = false;
		shadow.SetActive(false);	
		}
    }

	/// <summary>
	/// This only sets the flag. UnSelectMe also hides both overlays, and SelectFail selects the
	/// piece while showing the fail overlay.
	/// </summary>
	internal void SelectMe()
    {
        isSelected = true;
    }

    internal void UnSelectMe()
    {
        isSelected = false;
		if(shadow != null)
		{
        shadow.SetActive(false);
		}
		if(fail != null)
		{
        fail.SetActive(false);
		}
		
    }
	
	internal void SelectFail()
    {
        isSelected = true;
		if(fail != null)
		{
        fail.SetActive(true);
		}
    }
	
	
	
    /// <summary>
    /// This is a coroutine that waits delay seconds and then makes the piece a plain block of color
    /// blockID. The sprite name is the ID's text, so ID 4 shows sprite "4".
    /// </summary>
    internal IEnumerator ChangeToNormalItem(int blockID, float delay)
    {
        yield return new WaitForSeconds(delay);
        blockType = BlockType.None;
        ID = blockID;
        if (sprite != null)
        {
            sprite.spriteName = blockID.ToString();
        }
    }
	
    /// <summary>
    /// This stores the type and special data but shows the sprite named after blockID. ID is left
    /// unchanged, so matching still uses the old color.
    /// </summary>
    internal void ChangeToSpecialItem(BlockType _blockType, SpecialBlock _specialBlock, int blockID)
    {
        blockType = _blockType;
        specialBlock = _specialBlock;
        if (sprite != null)
        {
            sprite.spriteName = blockID.ToString();
        }
    }
    
    /// <summary>
    /// This picks the particle the same way DestroyMe does, then deactivates the piece instead of
    /// destroying it, so ShowMe can bring it back.
    /// </summary>
    internal void HideMe()
    {
        if (ID <= GamePrefabs.instance.starParticles.Length)
        {
            GameObject particle = (GameObject)Instantiate(GamePrefabs.instance.starParticles[ID - 1]);

            particle.transform.localPosition = transform.position;
        }
        else
        {
            GameObject particle = (GameObject)Instantiate(GamePrefabs.instance.starParticles[0]);

            particle.transform.localPosition = transform.position;
        }

        Hide();
    }
    

    void Hide()
    {

        iTween.Stop(gameObject);
        gameObject.SetActive(false);
       
        
    }

	/// <summary>
	/// This reactivates the piece and tweens its scale to one over 1.5 seconds, while Show alone
	/// keeps the current scale.
	/// </summary>
	internal void ShowMe()
    {

        Show();
        iTween.ScaleTo(gameObject, Vector3.one, 1.5f);

    }

    internal void Show()
    {
		
		
        
		gameObject.SetActive(true);
    }

    

    /// <summary>
    /// This changes the color and sprite at once but leaves blockType as it is, unlike the
    /// coroutine overload.
    /// </summary>
    internal void ChangeToNormalItem(int blockID)
    {
        ID = blockID;
        if (sprite != null)
        {
            sprite.spriteName = blockID.ToString();
        }
    }

    /// <summary>
    /// The parameter hides the field, so only the sprite changes and the piece's blockType stays.
    /// Unlisted types such as None keep the current sprite.
    /// </summary>
    internal void ChangeToSpecialItem(BlockType blockType)
    {
        if (sprite != null)
        {
            switch (blockType)
            {


                case BlockType.ColorBomb:
                    sprite.spriteName = "block_colorbomb";
                    break;
                case BlockType.LinearBomb:
                    sprite.spriteName = "block_linearbomb";
                    break;
                case BlockType.BigBomb:
                    sprite.spriteName = "block_bigbomb";
                    break;

                case BlockType.ClockBomb:
                    sprite.spriteName = "block_clock";
                    break;

                case BlockType.PaintBomb:
                    sprite.spriteName = "block_paint";
                    break;

                case BlockType.ColorSplashBomb:
                    sprite.spriteName = "block_colorsplash1";
                    break;
                case BlockType.ColorOutBomb:
                    sprite.spriteName = "block_colorout5";
                    break;

                case BlockType.BonusBomb:
                    sprite.spriteName = "block_bonus";
                    break;
            }
        }
    }
	
	#endregion

	#endregion
}
