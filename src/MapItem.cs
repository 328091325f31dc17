/*
 * Drives one level button on a scrolling level map. BindLevel shows either a lock or star sprites,
 * based on the level's star count and how many levelRedeem items are held. Two context-menu
 * methods rebuild the digit and star child sprites. Three animations (background scale, points
 * fading in one by one, stars scaling in one by one) are driven by tweens whose finish handlers
 * re-enter this class by method name to advance a shared index, then call a stored callback.
 * Execute handles the click and may delay StartGame until the map role has moved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// CompareTo orders items by local y ascending, so sorting a list of items puts lower items first.
/// </summary>
public class MapItem : MonoBehaviour, System.IComparable {
	public UISprite spBackground;
	public GameObject rlBackground;

	public UISprite spLock;
	public List<UISprite> spStars;
	public Transform rlPoints;
	public Transform rlNums;
	public Transform rlNumContainer;
	public Transform rlStars;

	public List<UISprite> spNums;
	public List<UISprite> points;
	/// <summary>
	/// itemWidth is the horizontal spacing between digit sprites. starItemWidth is the spacing
	/// between the three star sprites.
	/// </summary>
	public int itemWidth = 40;
	private int starItemWidth = 60;
	public int level;
	/// <summary>
	/// The Play*Anima methods store these callbacks, and each is called once its animation sequence
	/// finishes.
	/// </summary>
	private CallBack_Void onPointAnimaEnd;
	private CallBack_Void onBackAnimaEnd;
	private CallBack_Void onStarAnimaEnd;

	private float duration;
	private float pointDuration;
	private float starDuation;
	public AnimationCurve curve;
	public AnimationCurve starCurve;

	/// <summary>
	/// These indexes point at the next point or star to animate. They are reset to zero when a
	/// sequence starts and advanced before each tween plays.
	/// </summary>
	private int curPointAnimaIndex;
	private int curStarAnimaIndex;
	public bool locked = false;

	[HideInInspector]
	public float topY = 0;

	void Awake()
	{
	}

	/// <summary>
	/// 主要用于新手引导时候的排序
	/// </summary>
	public void SetAsGuidButton()
	{
		// Moves rlPoints under this item's parent and raises every sprite's depth by 700. Calling
		// it twice adds 700 again.
		rlPoints.parent = transform.parent;
		int deltaDepth = 700;

		int count = spNums.Count;
		for (int i = 0; i < count; i++) {
			spNums[i].depth += deltaDepth;
		}

		count = spStars.Count;
		for (int i = 0; i < count; i++) {
			spStars[i].depth += deltaDepth;
		}

		spBackground.depth += deltaDepth;
		spLock.depth += deltaDepth;

		// Indexing element 0 needs spNums to hold at least one sprite.
		spNums[0].parent.GetComponent<UISprite>().depth += deltaDepth;
	}

	public void BindLevel (int level)
	{
		this.level = level;
		// When no completion manager exists, value stays 0 and every star gets the second sprite
		// name.
		int value = 0;
		if (ModelLevelCompleteManager.instance != null) {
			value = ModelLevelCompleteManager.instance.GetStarNum(level);
		} 
		
		int count = spStars.Count;

		// Unlock rule, also used in Execute: the levelRedeem count must be at least level - 1. For
		// example, level 5 needs 4 and level 1 needs 0. A locked item hides its stars and returns
		// early.
		if (ItemManager.instance.GetItem(ItemID.levelRedeem).Count < level - 1) {
			spLock.gameObject.SetActive(true);
			for (int i = 0; i < count; i++) {
				spStars[i].gameObject.SetActive(false);
			}
			return;
		} else {
			spLock.gameObject.SetActive(false);
			for (int i = 0; i < count; i++) {
				spStars[i].gameObject.SetActive(true);
				// With value 2 and three stars, indexes 0 and 1 get "daxuedi_11" and index 2 gets
				// "daxuedi_12".
				if (value > i) {
					spStars[i].spriteName = "daxuedi_11";
				} else {
					spStars[i].spriteName = "daxuedi_12";
				}
			}
		}
		
	}

	[ContextMenu("修正数字数组")]
	public void FixNums ()
	{
		List<GameObject> list = new List<GameObject>();
		// A child named "panzi" is picked only if no container is assigned. The next loop needs
		// rlNumContainer to be non-null.
		foreach (Transform target in rlNums) {
			if (rlNumContainer == null && target.name == "panzi") {
				rlNumContainer = target;
			}
		}

		// Children are first collected into a list and then destroyed, so the transform is not
		// changed while it is being enumerated.
		foreach (Transform target in rlNumContainer) {
			list.Add(target.gameObject);
		}

		int count = list.Count;
		for (int i = 0; i < count; i++) {
			DestroyImmediate(list[i]);
		}

		int temp = level;
		int length = 0;
		List<int> nums = new List<int>();
		// Digits come out least significant first: level 123 gives nums [3,2,1] and length 3.
		// Level 0 or a negative level gives no digits.
		while (temp > 0) {
			length ++;
			int num = temp % 10;
			temp /= 10;
			nums.Add(num);
		}
		UISprite sprite = null;
		spNums = new List<UISprite>();
		for (int i = 0; i < length; i ++) {
			sprite = new GameObject().AddComponent<UISprite>();
			sprite.atlas = spBackground.atlas;
			sprite.transform.parent = rlNumContainer;
			// x = ((length-1)/2 - i) * itemWidth. For length 3 and width 40 this gives 40, 0, -40,
			// so the ones digit sits rightmost and the row is centred.
			sprite.transform.localPosition = new Vector3((-i + (length - 1) / 2f) * itemWidth, 0, 0);
			sprite.transform.localScale = Vector3.one;
			sprite.transform.localEulerAngles = Vector3.zero;

			sprite.depth = 351;

			int num = nums[i];
			sprite.name = "num_" + i;
			// Digit sprites here use the "level_" prefix, while AutoFit uses "shuzi_".
			sprite.spriteName = "level_" + num;

			spNums.Add(sprite);
			sprite.MakePixelPerfect();
		}
	}


	[ContextMenu("初始化")]
	public void AutoFit (int level)
	{
		
		spBackground.depth = 350;
		spLock.depth = 353;
		// topY starts at the lock's y and is overwritten by each point in the loop below.
		topY = spLock.transform.localPosition.y;
		spLock.gameObject.SetActive(false);
		points.Clear();
		spStars.Clear();
		Transform oldStars = transform.FindChild("rlStars");
		DestroyImmediate(oldStars);
		// A fresh rlStars container is created 82 units below rlNums only when no child with that
		// name remains.
		if (transform.FindChild("rlStars") == null) {
			rlStars = new GameObject().transform;
			rlStars.name = "rlStars";
			rlStars.transform.parent = transform;
			rlStars.transform.localPosition = new Vector3(rlNums.transform.localPosition.x, rlNums.transform.localPosition.y - 82, 0);
			rlStars.localScale = Vector3.one;
			rlStars.localEulerAngles = Vector3.zero;
		}
		int index = 0; 
		foreach (Transform target in rlPoints) {
			// Points are renamed p_1, p_2 and so on, in sibling order. That order is also the
			// order in which ExecutePointAnima reveals them.
			target.name = "p_" + (++index);
			UISprite pointSprite = target.GetComponent<UISprite>();
			topY = pointSprite.transform.localPosition.y + rlPoints.transform.localPosition.y;
			pointSprite.depth = 300;
			points.Add(pointSprite);
		}


		List<GameObject> list = new List<GameObject>();
		foreach (Transform target in rlNums) {
			// Children named spBg or spLock survive; every other child of rlNums, such as old
			// digits, is destroyed.
			if (target.name != "spBg" && target.name != "spLock") {
				list.Add(target.gameObject);
			}
		}

		int count = list.Count;
		for (int i = 0; i < count; i++) {
			DestroyImmediate(list[i]);
		}
		list.Clear();
		foreach (Transform target in rlStars) {
			list.Add(target.gameObject);
		}
		
		count = list.Count;
		for (int i = 0; i < count; i++) {
			DestroyImmediate(list[i]);
		}
		list.Clear();
		list = null;


		int temp = level;
		int length = 0;
		List<int> nums = new List<int>();
		while (temp > 0) {
			length ++;
			int num = temp % 10;
			temp /= 10;
			nums.Add(num);
		}
		UISprite sprite = null;
		spNums.Clear();
		for (int i = 0; i < length; i ++) {
			sprite = new GameObject().AddComponent<UISprite>();
			sprite.atlas = spBackground.atlas;
			sprite.transform.parent = rlNums;
			sprite.transform.localPosition = new Vector3((-i + (length - 1) / 2f) * itemWidth, 0, 0);
			sprite.transform.localScale = Vector3.one;
			sprite.transform.localEulerAngles = Vector3.zero;

			sprite.depth = 351;

			int num = nums[i];
			sprite.name = "num_" + i;
			sprite.spriteName = "shuzi_" + num;

			spNums.Add(sprite);
			sprite.MakePixelPerfect();
		}

		// Builds three stars at x = -60, 0 and 60. Each is resized to 77x75 after
		// MakePixelPerfect.
		for (int i = 0; i < 3; i ++) {
			sprite = new GameObject().AddComponent<UISprite>();
			sprite.atlas = spBackground.atlas;
			sprite.transform.parent = rlStars;
			sprite.transform.localPosition = new Vector3((i - 1) * starItemWidth, 0, 0);
			sprite.transform.localScale = Vector3.one;
			sprite.transform.localEulerAngles = Vector3.zero;

			sprite.depth = 355;

			sprite.name = "star_" + i;
			sprite.spriteName = "daxuedi_11";
			sprite.MakePixelPerfect();
			sprite.SetDimensions(77, 75);
			
			spStars.Add(sprite);
		}

		topY += transform.localPosition.y;

	}


	/// <summary>
	/// Hiding every point first lets PlayPointAnima reveal them one at a time.
	/// </summary>
	public void HidePoint ()
	{
		int count = points.Count;
		for (int i = 0; i < count; i ++) {
			points[i].gameObject.SetActive(false);
		}
	}

	public void PlayBackAnima(float duration, AnimationCurve curve, CallBack_Void onBackAnimaEnd) {
		this.duration = duration;
		this.onBackAnimaEnd = onBackAnimaEnd;
		this.curve = curve;
		PlayBackgroundAnima();
	}

	public void PlayPointAnima (float duration, CallBack_Void onPointAnimaEnd) {
		this.onPointAnimaEnd = onPointAnimaEnd;
		this.pointDuration = duration;
		PlayPointAnima();
	}

	/// <summary>
	/// Despite its name, the parameter is stored as the star-sequence callback.
	/// </summary>
	public void PlayStarAnima (float duration, AnimationCurve curve, CallBack_Void onPointAnimaEnd) {
		this.onStarAnimaEnd = onPointAnimaEnd;
		this.starDuation = duration;
		this.starCurve = curve;
		PlayStarAnima();
	}

	private void PlayBackgroundAnima() {
		// The tween is configured only when it is first added. Later calls only rewind it, so a
		// different duration or curve passed later is not applied.
		TweenScale tween = rlBackground.GetComponent<TweenScale>();
		if (tween == null) {
			tween = rlBackground.AddComponent<TweenScale>();
			tween.from = Vector3.zero;
			tween.to = Vector3.one;
			tween.ignoreTimeScale = true;
			tween.duration = duration;
			tween.animationCurve = curve;
			// OnBackAnimaEnd is referenced by its name string, so renaming it breaks the finish
			// callback.
			tween.onFinished.Add(new EventDelegate(this, "OnBackAnimaEnd"));
		} else {
			tween.ResetToBeginning();
		}


		if (tween == null) {
			Debug.Log("tween is null for " + gameObject.name);
			rlBackground.transform.localScale = Vector3.one;
			return;
		} else {
			tween.Play();
		}
	}

	public void OnBackAnimaEnd () {
		if (onBackAnimaEnd != null) {
			onBackAnimaEnd();
		}
	}

	/// <summary>
	/// Forwards drag deltas to the current map's scroller, so dragging on an item still scrolls the
	/// map.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		if (UIMapManager.instance.curMap != null) {
			UIMapManager.instance.curMap.mScroller.OnDrag(delta);
		}
	}

	public void PlayPointAnima () {
		this.curPointAnimaIndex = 0;
		// Stopping by name before restarting keeps two runs from advancing the same index.
		StopCoroutine("ExecutePointAnima");
		StartCoroutine("ExecutePointAnima");
	}

	/// <summary>
	/// Each run animates one point and returns. The tween's finish calls PlayNextPoint, which
	/// starts this coroutine again. With 3 points, runs 1 to 3 fade points in and run 4 fires
	/// onPointAnimaEnd. An empty list fires it at once.
	/// </summary>
	private IEnumerator ExecutePointAnima () {
		if (curPointAnimaIndex < points.Count) {
			GameObject point = points[curPointAnimaIndex].gameObject;
			point.SetActive(true);
			TweenAlpha tween = point.GetComponent<TweenAlpha>();

			if (tween == null) {
				tween = point.AddComponent<TweenAlpha>();
				tween.from = 0;
				tween.to = 1;
				tween.ignoreTimeScale = true;
				tween.method = UITweener.Method.Linear;
				tween.duration = pointDuration;
				tween.onFinished.Add(new EventDelegate(this, "PlayNextPoint"));
			} else {
				tween.ResetToBeginning();
			}

			// The index is advanced before Play, so the finish handler's next run sees the
			// following point.
			this.curPointAnimaIndex ++;
			
			if (tween == null) {
				Debug.Log("tween is null for " + gameObject.name + "_" + point.name);
				point.GetComponent<UISprite>().alpha = 1;
				PlayNextPoint();
			} else {
				tween.Play();
			}
		} else {
			if (onPointAnimaEnd != null) {
				onPointAnimaEnd();
			}
		}
		yield return null;
	}


	private void PlayNextPoint () {
		StartCoroutine("ExecutePointAnima");
	}

	private void PlayStarAnima () {
		this.curStarAnimaIndex = 0;
		StopCoroutine("ExecuteStarAnima");
		StartCoroutine("ExecuteStarAnima");
	}
	
	/// <summary>
	/// Works the same way as ExecutePointAnima, but scales each star up from zero on starCurve.
	/// Unlike the points, it follows the game's time scale.
	/// </summary>
	private IEnumerator ExecuteStarAnima () {
		if (curStarAnimaIndex < spStars.Count) {
			GameObject star = spStars[curStarAnimaIndex].gameObject;
			star.SetActive(true);
			TweenScale tween = star.GetComponent<TweenScale>();
			
			if (tween == null) {
				tween = star.AddComponent<TweenScale>();
				tween.from = Vector3.zero;
				tween.to = Vector3.one;
				tween.ignoreTimeScale = false;
				tween.duration = starDuation;
				tween.animationCurve = starCurve;
				tween.onFinished.Add(new EventDelegate(this, "PlayNextStar"));
			} else {
				tween.ResetToBeginning();
			}
			
			this.curStarAnimaIndex ++;
			
			if (tween == null) {
				Debug.Log("tween is null for " + gameObject.name + "_" + star.name);
				star.GetComponent<UISprite>().transform.localScale = Vector3.one;
				PlayNextStar();
			} else {
				tween.Play();
			}
		} else {
			if (onStarAnimaEnd != null) {
				onStarAnimaEnd();
			}
		}
		yield return null;
	}

	
	private void PlayNextStar () {
		StartCoroutine("ExecuteStarAnima");
	}

	public void Execute ()
	{
		// Ignores the click while the map locks clicks or dragging, and otherwise sets lockClick.
		// Nothing in this class clears it.
		if (UIMapManager.instance.curMap.lockClick || UIMapManager.instance.curMap.mScroller.isDragLocked)
			return;
		UIMapManager.instance.curMap.lockClick = true;

		// When the role animation time is positive and the level is unlocked, the map jumps to
		// index level - 1. If the jump happens, StartGame is invoked by name after that delay.
		if (UIMapManager.instance.curMap.waitForRoleAniTime > 0 && ItemManager.instance.GetItem(ItemID.levelRedeem).Count >= level - 1) {
			bool isJump = UIMapManager.instance.curMap.JumpToLevel(level - 1);
			if (isJump) {
				Invoke("StartGame", UIMapManager.instance.curMap.waitForRoleAniTime);
				return;
			}
		}

		StartGame();
	}

	public void StartGame(){
		// When SetGuidFristTime returns true, the level is not started.
		if (UIMapManager.instance.curMap.SetGuidFristTime())
			return;

		ModelLevelManager.instance.CurLevelID = level;
		ModelLevelManager.instance.CurBearStandAt = level;
		UI_ModelLevelShowPanel.Show(level, 3500);
	}

	public int CompareTo (object obj) {
		// The cast throws for an object that is not a MapItem.
		MapItem other = (MapItem) obj;
		if (this.transform.localPosition.y > other.transform.localPosition.y) {
			return 1;
		} else if (this.transform.localPosition.y == other.transform.localPosition.y) {
			return 0;
		} else {
			return -1;
		}
	}
}
