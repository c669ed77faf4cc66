/*
 * Runs a branching visual-novel scene from a downloaded screenplay. Start sizes the UI to the
 * screen and starts a coroutine that fetches JSON over HTTP, writes it to DialogueTalk.json, pulls
 * the XML content out of it and parses each task element into a TaskNode in listOfTaskNodes. Every
 * frame, Update first advances to the next node once the current one is marked finished, then
 * steps the sliding conversation panels, then steps any music fade. TriggerTaskNode turns a node's
 * fields into the visible scene: CG or talk UI, character sprite, name and text, music, prop and a
 * two-way choice. Button clicks routed through OnClick mark the current node finished or pick a
 * branch, and UpdateTaskNode acts on that state on the following frame.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
public class GalgameSampleController : MonoBehaviour
{
	public Text nameText;
	public Text chatText;
	public GameObject[] CG_Objs;
	/// <summary>
	/// Cached length of CG_Objs, set in Start and 0 when the array is null; it bounds the loops and
	/// index checks in ShowCG, HideCG, IsPlayingCG and HideAllCG.
	/// </summary>
	private int numOfCGObj;
	public GameObject UI_parent;
	public GameObject UI_Option1;
	public GameObject UI_Option2;
	public Text option1Text;
	public Text option2Text;
	public GameObject convUI;
	public GameObject nameUI;
	/// <summary>
	/// Pixels per frame that the conversation and name panels move while sliding.
	/// </summary>
	private const int SPEED_OF_UI = 20;
	/// <summary>
	/// Set by HideAllUI and cleared by PullDownConversationUI once the panels reach their hidden
	/// height; UpdateUIStatus checks it before isUIPullingUp, so a pending hide finishes before a
	/// show starts.
	/// </summary>
	public bool isUIPullingDown;
	public bool isUIPullingUp;
	public GameObject skipUI;
	public GameObject talkOverUI;
	public GameObject CGTouchUI;
	public GameObject BG;
	public GameObject propObj;
	public Sprite[] propSprites;
	/// <summary>
	/// Cached length of propSprites, set in Start; SetProp only accepts indexes below it.
	/// </summary>
	private int numOfPropSprites;
	public GameObject rightTachie;
	public GameObject leftTachie;
	public Sprite[] tachieSprites;
	public AudioSource[] BGMs;
	/// <summary>
	/// True while UpdateBGM should keep lowering the volume of the track in currFadingOutBGM.
	/// </summary>
	private bool isBGMFadingOut;
	/// <summary>
	/// Number of task nodes added by ParseScreenplayXML.
	/// </summary>
	private int taskNodeCount;
	/// <summary>
	/// Starts at 0, so the first node followed is the one with index 0. UpdateTaskNode matches it
	/// against TaskNode.index, while OnClick and the advance step use it as a list position, so
	/// node indexes are expected to equal their positions in listOfTaskNodes.
	/// </summary>
	private int currTaskNode;
	/// <summary>
	/// Set by ParseScreenplayXML once nodes exist and consumed on the next UpdateTaskNode, which
	/// triggers the first node exactly once.
	/// </summary>
	private bool isTriggerFirstTask;
	/// <summary>
	/// These four defaults are replaced in Start by SetTalkUI with fractions of the screen height.
	/// </summary>
	private float shownConv_Y = -250f;
	private float hiddenConv_Y = -430f;
	private float shownName_Y = -170f;
	private float hiddenName_Y = -350f;
	/// <summary>
	/// Holds the parsed screenplay in document order; EndDrama clears it, which stops all further
	/// advancing.
	/// </summary>
	private List<TaskNode> listOfTaskNodes = new List<TaskNode>();
	/// <summary>
	/// -1 means no track is fading; only one track can fade at a time, so a newer fade request
	/// stops the older track and replaces it.
	/// </summary>
	private int currFadingOutBGM = -1;
	/// <summary>
	/// XML text taken from the downloaded JSON; null until ParseScreenplayXML finds a data entry.
	/// </summary>
	private string TalkXML;
	/// <summary>
	/// Address GetScreenplayXML requests the screenplay JSON from.
	/// </summary>
	public string url = "http://dialogue.example/v2/story/find/all";
	/// <summary>
	/// Applies a node's fields to the scene in a fixed order, ending with the choice UI so the
	/// early return for nodes without options leaves every earlier change in place. Empty fields
	/// mostly leave the previous state as it was; empty CG, music and item fields reset their
	/// parts.
	/// </summary>
	private void TriggerTaskNode(TaskNode taskNode)
	{
		if (taskNode == null)
		{
			return;
		}
		// No CG slides the talk UI up. Any CG name hides the UI, and a name outside the two cases
		// hides it without showing a picture.
		if (taskNode.CGPic == string.Empty || taskNode.CGPic == null)
		{
			this.ShowUI();
		}
		else
		{
			switch (taskNode.CGPic)
			{
			case "cg_1_1_1":
				this.ShowCG(0);
				break;
			case "cg_1_1_2":
				this.ShowCG(1);
				break;
			}
			this.HideAllUI();
		}
		// An unrecognised character name keeps the previous sprite but still activates the right
		// character object.
		if (taskNode.chrPic == string.Empty || taskNode.chrPic == null)
		{
			this.NetaDebug("chrPic is '' or null");
		}
		else
		{
			SpriteRenderer tachieRenderer = this.rightTachie.GetComponent<SpriteRenderer>();
			if (this.tachieSprites != null)
			{
				switch (taskNode.chrPic)
				{
				case "mei_1_1_1":
					tachieRenderer.sprite = this.tachieSprites[0];
					break;
				case "mei_1_1_2":
					tachieRenderer.sprite = this.tachieSprites[1];
					break;
				case "mei_1_1_3":
					tachieRenderer.sprite = this.tachieSprites[2];
					break;
				case "mei_1_1_4":
					tachieRenderer.sprite = this.tachieSprites[3];
					break;
				}
				this.rightTachie.SetActive(true);
			}
		}
		// EnterCharacter always acts on rightTachie, whatever name is passed.
		if (taskNode.chrEffect == "movein")
		{
			this.EnterCharacter("xx");
		}
		// An empty name leaves the previous speaker name on screen.
		if (taskNode.name != string.Empty && taskNode.name != null)
		{
			this.nameText.text = taskNode.name;
		}
		// An empty talk text leaves the previous text and the conversation panel as they were.
		if (taskNode.talkText != string.Empty && taskNode.talkText != null)
		{
			this.chatText.text = taskNode.talkText;
			this.convUI.SetActive(true);
		}
		// No music name fades out every playing track.
		if (taskNode.bgm == string.Empty || taskNode.bgm == null)
		{
			this.FadeOutBGM();
		}
		else
		{
			int bgmIndex;
			// Any name outside the two cases selects track 0; for example "bgm_1_3" gives bgmIndex
			// 2 and every other name gives 0.
			switch (taskNode.bgm)
			{
			case "bgm_1_2":
				bgmIndex = 1;
				break;
			case "bgm_1_3":
				bgmIndex = 2;
				break;
			default:
				bgmIndex = 0;
				break;
			}
			int i = 0;
			while (i < this.BGMs.Length)
			{
				// The wanted track restarts at full volume only when it is silent, so repeating
				// the same name across nodes keeps the music playing without a restart; a fade of
				// it is called off.
				if (i == bgmIndex)
				{
					if (this.currFadingOutBGM == i)
					{
						this.currFadingOutBGM = -1;
						this.BGMs[i].volume = 1f;
					}
					if (!this.BGMs[i].isPlaying)
					{
						this.BGMs[i].volume = 1f;
						this.BGMs[i].Play();
					}
				}
				else if (this.BGMs[i].isPlaying)
				{
					// Every other playing track is asked to fade, but only one can fade at a time.
					// With tracks 0 and 1 both playing and 2 wanted, track 0 is stopped at once
					// when track 1's fade is requested.
					this.FadeOutBGMByIndex(i);
				}
				i++;
			}
		}
		// An empty item clears the prop sprite without hiding the prop object; "item_1_1_1" sets
		// propSprites[0] and shows it; any other name leaves the prop unchanged.
		if (taskNode.item == string.Empty || taskNode.item == null)
		{
			SpriteRenderer propRenderer = this.propObj.GetComponent<SpriteRenderer>();
			if (propRenderer != null)
			{
				propRenderer.sprite = null;
			}
		}
		else if (taskNode.item == "item_1_1_1")
		{
			SpriteRenderer propRenderer = this.propObj.GetComponent<SpriteRenderer>();
			if (propRenderer != null)
			{
				propRenderer.sprite = this.propSprites[0];
			}
			this.ShowProp();
		}
		// With no options the choice buttons are hidden. Exactly two options show them, darken the
		// scene and lock the other buttons; any other count changes nothing here.
		if (taskNode.optionList.Count <= 0)
		{
			this.HideOptionsUI();
			return;
		}
		if (taskNode.optionList.Count == 2)
		{
			this.option1Text.text = taskNode.optionList[0];
			this.option2Text.text = taskNode.optionList[1];
			this.ShowOptionsUI();
			this.DarkenEnvironment();
			this.DisableNonOptionsUIEffects();
		}
	}
	/// <summary>
	/// Takes no null argument; UpdateTaskNode checks the node for null before calling.
	/// </summary>
	private int GetTaskNodeState(TaskNode taskNode)
	{
		return taskNode.state;
	}
	private void SetTaskNodeState(TaskNode taskNode, int state)
	{
		if (taskNode != null)
		{
			taskNode.state = state;
		}
	}
	/// <summary>
	/// Linear search by the node's own index field; returns the first match when indexes repeat and
	/// null when none matches.
	/// </summary>
	private TaskNode FindTaskNodeByIndex(int index)
	{
		for (int i = 0; i < this.listOfTaskNodes.Count; i++)
		{
			if (this.listOfTaskNodes[i].index == index)
			{
				return this.listOfTaskNodes[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Clearing the list first makes UpdateTaskNode's Count check fail from then on, so the scene
	/// stays ended.
	/// </summary>
	private void EndDrama()
	{
		this.listOfTaskNodes.Clear();
		this.HideAllUI();
		this.HideAllCG();
		this.HideTachie();
		this.FadeOutBGM();
	}
	private void NetaDebug(string msg)
	{
		Debug.Log("Neta: " + msg);
	}
	/// <summary>
	/// GameObject.Find only returns active objects, so each named button must be active at Start to
	/// get a listener. Its object name is also the key OnClick switches on.
	/// </summary>
	private void Start()
	{
		this.ResetUISize();
		this.SetTalkUI();
		base.StartCoroutine(this.GetScreenplayXML());
		string[] buttonNames = new string[]
		{
			"name",
			"conversation",
			"option1",
			"option2",
			"CGTouch",
			"skip"
		};
		foreach (string btnName in buttonNames)
		{
			GameObject btnObj = GameObject.Find(btnName);
			if (btnObj != null)
			{
				Button btnObjCtrl = btnObj.GetComponent<Button>();
				// btnObj is declared inside the loop body, so each listener captures its own
				// button.
				btnObjCtrl.onClick.AddListener(delegate
				{
					this.OnClick(btnObj);
				});
			}
		}
		// Must be set before HideAllCG on the next line, whose loop is bounded by it.
		this.numOfCGObj = ((this.CG_Objs == null) ? 0 : this.CG_Objs.Length);
		this.HideAllCG();
		this.EnableCGTouchScreen(false);
		this.HideProp();
		this.numOfPropSprites = ((this.propSprites == null) ? 0 : this.propSprites.Length);
		this.HideOptionsUI();
	}
	/// <summary>
	/// Order matters within a frame: a node finished by a click advances and triggers first, and
	/// the slide and fade steps then run with the flags it set.
	/// </summary>
	private void Update()
	{
		this.UpdateTaskNode();
		this.UpdateUIStatus();
		this.UpdateBGM();
	}
	/// <summary>
	/// Lays out every panel as a fraction of the screen. On 1920x1080, for example, option 1 sits
	/// at y of about -62.6 with size 750 by about 67.7. Several divisions are integer divisions and
	/// truncate.
	/// </summary>
	private void ResetUISize()
	{
		int width = Screen.width;
		int height = Screen.height;
		RectTransform RTOption1 = this.UI_Option1.GetComponent<RectTransform>();
		RTOption1.localPosition = new Vector3(0f, -height / 17.24f, 0f);
		RTOption1.sizeDelta = new Vector2(width / 2.56f, height / 15.95f);
		RectTransform RTOption2 = this.UI_Option2.GetComponent<RectTransform>();
		RTOption2.localPosition = new Vector3(0f, -height / 6.71f, 0f);
		RTOption2.sizeDelta = RTOption1.sizeDelta;
		RectTransform RTConv = this.convUI.GetComponent<RectTransform>();
		// This y equals the hidden conversation height SetTalkUI computes, so the panel starts off
		// screen until ShowUI slides it up.
		RTConv.localPosition = new Vector3(0f, -height / 1.48f, 0f);
		RTConv.sizeDelta = new Vector2(width / 1.07f, height / 6.71f);
		RectTransform RTName = this.nameUI.GetComponent<RectTransform>();
		RTName.localPosition = new Vector3(-width / 3.18f, -height / 1.82f, 0f);
		RTName.sizeDelta = new Vector2(width / 3.25f, height / 19.94f);
		RectTransform RTSkip = this.skipUI.GetComponent<RectTransform>();
		RTSkip.localPosition = new Vector3(width / 3.15f, height / 2.28f, 0f);
		// height / 20 is an integer division, so 1080 gives 54.
		RTSkip.sizeDelta = new Vector2(width / 4.22f, height / 20);
		RectTransform RTNext = this.talkOverUI.GetComponent<RectTransform>();
		RTNext.localPosition = new Vector3(width / 2.32f, -height / 16.36f);
		// Integer division: 1080 / 91 gives 11, not about 11.9.
		RTNext.sizeDelta = new Vector2(height / 91, height / 91);
		RectTransform RTChat = this.chatText.GetComponent<RectTransform>();
		RTChat.offsetMin = new Vector2(width / 24, 0f);
		RTChat.offsetMax = new Vector2(width / 20, -width / 20);
		// Integer division sets a font size of 80 on a 1920-wide screen, and the name text uses
		// the same size.
		this.chatText.fontSize = width / 24;
		this.nameText.fontSize = this.chatText.fontSize;
		RectTransform RTNameText = this.nameText.GetComponent<RectTransform>();
		RTNameText.offsetMin = new Vector2(width / 24, 0f);
		RectTransform RTCGTouch = this.CGTouchUI.GetComponent<RectTransform>();
		RTCGTouch.localPosition = new Vector3(0f, 0f);
		RTCGTouch.sizeDelta = new Vector2(width, height);
	}
	/// <summary>
	/// Called once per frame while isUIPullingDown is set. On a 1080-high screen the panel travels
	/// from about -425.2 to about -729.7, which takes 16 steps of 20 and then a snap to the exact
	/// height on the next frame.
	/// </summary>
	private void PullDownConversationUI()
	{
		if (this.convUI == null || this.nameUI == null)
		{
			return;
		}
		RectTransform RTConv = this.convUI.GetComponent<RectTransform>();
		RectTransform RTName = this.nameUI.GetComponent<RectTransform>();
		// Only the conversation panel's height is checked; the name panel moves by the same amount
		// and is snapped to its own target at the end.
		if (RTConv.localPosition.y > this.hiddenConv_Y)
		{
			RTConv.localPosition -= new Vector3(0f, SPEED_OF_UI, 0f);
			RTName.localPosition -= new Vector3(0f, SPEED_OF_UI, 0f);
		}
		else
		{
			RTConv.localPosition = new Vector3(RTConv.localPosition.x, this.hiddenConv_Y, 0f);
			RTName.localPosition = new Vector3(RTName.localPosition.x, this.hiddenName_Y, 0f);
			this.isUIPullingDown = false;
		}
	}
	/// <summary>
	/// Mirror of PullDownConversationUI, moving both panels up 20 per frame until the conversation
	/// panel reaches shownConv_Y and then snapping both.
	/// </summary>
	private void PullUpConversationUI()
	{
		if (this.convUI == null || this.nameUI == null)
		{
			return;
		}
		RectTransform RTConv = this.convUI.GetComponent<RectTransform>();
		RectTransform RTName = this.nameUI.GetComponent<RectTransform>();
		if (RTConv.localPosition.y < this.shownConv_Y)
		{
			RTConv.localPosition += new Vector3(0f, SPEED_OF_UI, 0f);
			RTName.localPosition += new Vector3(0f, SPEED_OF_UI, 0f);
		}
		else
		{
			RTConv.localPosition = new Vector3(RTConv.localPosition.x, this.shownConv_Y, 0f);
			RTName.localPosition = new Vector3(RTName.localPosition.x, this.shownName_Y, 0f);
			this.isUIPullingUp = false;
		}
	}
	/// <summary>
	/// The hidden heights match the positions ResetUISize gives the conversation and name panels,
	/// so both panels start hidden.
	/// </summary>
	private void SetTalkUI()
	{
		float height = Screen.height;
		this.shownConv_Y = -height / 2.54f;
		this.hiddenConv_Y = -height / 1.48f;
		this.shownName_Y = -height / 3.56f;
		this.hiddenName_Y = -height / 1.82f;
	}
	/// <summary>
	/// Acts only on the clicked object's name, so renaming a button object in the scene breaks its
	/// handling.
	/// </summary>
	public void OnClick(GameObject sender)
	{
		switch (sender.name)
		{
		case "name":
			break;
		case "conversation":
			// A conversation click finishes the node only when it has no options; a node with a
			// choice has to be finished through an option button.
			if (this.currTaskNode > -1 && this.currTaskNode < this.listOfTaskNodes.Count && this.listOfTaskNodes[this.currTaskNode].optionList.Count <= 0)
			{
				this.SetTaskNodeState(this.listOfTaskNodes[this.currTaskNode], GalgameGlobal.TASK_STT_FINISHED);
				return;
			}
			break;
		case "option1":
			// Option buttons 0 and 1 pick the matching entries of the node's nextNodeList.
			this.ChooseOption(this.listOfTaskNodes[this.currTaskNode], 0);
			return;
		case "option2":
			this.ChooseOption(this.listOfTaskNodes[this.currTaskNode], 1);
			return;
		// Closing a CG also finishes its node, so the story advances on the next frame.
		case "CGTouch":
			this.HideAllCG();
			this.SetTaskNodeState(this.listOfTaskNodes[this.currTaskNode], GalgameGlobal.TASK_STT_FINISHED);
			return;
		case "skip":
			// Reloads the first scene in the build, which restarts the whole scene.
			Application.LoadLevel(0);
			return;
		default:
			return;
		}
	}
	private void ShowBG()
	{
		this.BG.SetActive(true);
	}
	private void HideBG()
	{
		this.BG.SetActive(false);
	}
	/// <summary>
	/// Swaps the background material to the Diffuse shader and halves its colour; reading .material
	/// gives the renderer its own material instance.
	/// </summary>
	private void DarkenBG()
	{
		Renderer bgRenderer = this.BG.GetComponent<Renderer>();
		bgRenderer.material.shader = Shader.Find("Diffuse");
		bgRenderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
	}
	/// <summary>
	/// Halves the right character sprite's tint; ResetCharacterBrightness restores white.
	/// </summary>
	private void DarkenCharacter()
	{
		SpriteRenderer tachieRenderer = this.rightTachie.GetComponent<SpriteRenderer>();
		if (tachieRenderer == null)
		{
			return;
		}
		tachieRenderer.color = new Color(0.5f, 0.5f, 0.5f);
	}
	private void DarkenEnvironment()
	{
		this.DarkenBG();
		this.DarkenCharacter();
	}
	private void ResetBGBrightness()
	{
		Renderer bgRenderer = this.BG.GetComponent<Renderer>();
		bgRenderer.material.shader = Shader.Find("Diffuse");
		bgRenderer.material.SetColor("_Color", new Color(1f, 1f, 1f));
	}
	private void ResetCharacterBrightness()
	{
		SpriteRenderer tachieRenderer = this.rightTachie.GetComponent<SpriteRenderer>();
		if (tachieRenderer == null)
		{
			return;
		}
		tachieRenderer.color = new Color(1f, 1f, 1f);
	}
	private void ResetEnvironmentBrightness()
	{
		this.ResetBGBrightness();
		this.ResetCharacterBrightness();
	}
	/// <summary>
	/// Only starts the slide; the panels move over the following frames in UpdateUIStatus. Nothing
	/// happens without UI_parent.
	/// </summary>
	private void ShowUI()
	{
		if (this.UI_parent != null)
		{
			this.skipUI.SetActive(true);
			this.isUIPullingUp = true;
		}
	}
	/// <summary>
	/// Does nothing while UI_parent is inactive in the hierarchy, so the panels are not slid in
	/// that case.
	/// </summary>
	private void HideAllUI()
	{
		if (this.UI_parent != null && this.UI_parent.activeInHierarchy)
		{
			this.skipUI.SetActive(false);
			this.isUIPullingDown = true;
		}
	}
	/// <summary>
	/// While a choice is on screen, only the two option buttons stay clickable; ChooseOption turns
	/// these back on.
	/// </summary>
	private void DisableNonOptionsUIEffects()
	{
		Button convButton = this.convUI.GetComponent<Button>();
		if (convButton != null)
		{
			convButton.interactable = false;
		}
		Button nameButton = this.nameUI.GetComponent<Button>();
		if (nameButton != null)
		{
			nameButton.interactable = false;
		}
		Button skipButton = this.skipUI.GetComponent<Button>();
		if (skipButton != null)
		{
			skipButton.interactable = false;
		}
	}
	private void EnableNonOptionsUIEffects()
	{
		Button convButton = this.convUI.GetComponent<Button>();
		if (convButton != null)
		{
			convButton.interactable = true;
		}
		Button nameButton = this.nameUI.GetComponent<Button>();
		if (nameButton != null)
		{
			nameButton.interactable = true;
		}
		Button skipButton = this.skipUI.GetComponent<Button>();
		if (skipButton != null)
		{
			skipButton.interactable = true;
		}
	}
	/// <summary>
	/// The first node is triggered without changing its state, and it is finished by a click. For
	/// example, clicking conversation on node 0 marks it finished; the next frame moves to its
	/// nextNode, marks that node running and triggers it, or ends the scene on -1.
	/// </summary>
	private void UpdateTaskNode()
	{
		if (this.isTriggerFirstTask)
		{
			this.TriggerTaskNode(this.listOfTaskNodes[0]);
			this.isTriggerFirstTask = false;
		}
		if (this.listOfTaskNodes != null && this.listOfTaskNodes.Count > 0 && this.FindTaskNodeByIndex(this.currTaskNode) != null && this.GetTaskNodeState(this.FindTaskNodeByIndex(this.currTaskNode)) == GalgameGlobal.TASK_STT_FINISHED)
		{
			// Reads the finished node by list position, relying on indexes matching positions.
			this.currTaskNode = this.listOfTaskNodes[this.currTaskNode].nextNode;
			if (this.currTaskNode == -1)
			{
				this.EndDrama();
			}
			else
			{
				this.SetTaskNodeState(this.FindTaskNodeByIndex(this.currTaskNode), GalgameGlobal.TASK_STT_RUNNING);
				this.TriggerTaskNode(this.FindTaskNodeByIndex(this.currTaskNode));
			}
		}
	}
	/// <summary>
	/// Only one slide direction runs per frame, with hiding taking precedence.
	/// </summary>
	private void UpdateUIStatus()
	{
		if (this.isUIPullingDown)
		{
			this.PullDownConversationUI();
			return;
		}
		if (this.isUIPullingUp)
		{
			this.PullUpConversationUI();
		}
	}
	private void EnableCGTouchScreen(bool isEnable)
	{
		this.CGTouchUI.SetActive(isEnable);
	}
	private void ShowOptionsUI()
	{
		if (this.UI_Option1 != null && this.UI_Option2 != null)
		{
			this.UI_Option1.SetActive(true);
			this.UI_Option2.SetActive(true);
		}
	}
	private void HideOptionsUI()
	{
		if (this.UI_Option1 != null && this.UI_Option2 != null)
		{
			this.UI_Option1.SetActive(false);
			this.UI_Option2.SetActive(false);
		}
	}
	/// <summary>
	/// Overwrites the node's nextNode with the chosen branch before marking it finished, so the
	/// next UpdateTaskNode follows the choice. nextNodeList needs an entry at optionIndex, or List
	/// indexing throws ArgumentOutOfRangeException.
	/// </summary>
	private void ChooseOption(TaskNode taskNode, int optionIndex)
	{
		taskNode.nextNode = taskNode.nextNodeList[optionIndex];
		this.SetTaskNodeState(taskNode, GalgameGlobal.TASK_STT_FINISHED);
		this.HideOptionsUI();
		this.ResetEnvironmentBrightness();
		this.EnableNonOptionsUIEffects();
	}
	/// <summary>
	/// A valid, non-null CG is shown over the scene with the character hidden, and the full-screen
	/// touch area is enabled so a tap reaches OnClick as CGTouch.
	/// </summary>
	private void ShowCG(int indexOfCG)
	{
		if (this.CG_Objs != null)
		{
			if (indexOfCG < this.numOfCGObj)
			{
				if (this.CG_Objs[indexOfCG] != null)
				{
					this.CG_Objs[indexOfCG].SetActive(true);
					this.HideTachie();
					this.EnableCGTouchScreen(true);
				}
				return;
			}
		}
	}
	/// <summary>
	/// Reports whether any CG object is active in the hierarchy.
	/// </summary>
	private bool IsPlayingCG()
	{
		if (this.CG_Objs == null)
		{
			return false;
		}
		for (int i = 0; i < this.numOfCGObj; i++)
		{
			if (this.CG_Objs[i] != null && this.CG_Objs[i].activeInHierarchy)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Restores the character and disables the touch area whenever CG_Objs is set, even when no CG
	/// was showing.
	/// </summary>
	private void HideAllCG()
	{
		if (this.CG_Objs != null)
		{
			for (int i = 0; i < this.numOfCGObj; i++)
			{
				if (this.CG_Objs[i] != null && this.CG_Objs[i].activeInHierarchy)
				{
					this.CG_Objs[i].SetActive(false);
				}
			}
			this.ShowTachie();
			this.EnableCGTouchScreen(false);
		}
	}
	/// <summary>
	/// Single-CG version of HideAllCG; out-of-range indexes and null entries change nothing.
	/// </summary>
	private void HideCG(int index)
	{
		if (this.CG_Objs != null)
		{
			if (index < this.numOfCGObj)
			{
				if (this.CG_Objs[index] != null)
				{
					this.CG_Objs[index].SetActive(false);
					this.ShowTachie();
					this.EnableCGTouchScreen(false);
				}
				return;
			}
		}
	}
	private void ShowTachie()
	{
		this.rightTachie.SetActive(true);
	}
	private void HideTachie()
	{
		this.rightTachie.SetActive(false);
	}
	/// <summary>
	/// Leaves the sprite as it was when the array, the index or the entry fails the check.
	/// </summary>
	private void SetProp(int index)
	{
		if (this.propSprites != null && index < this.numOfPropSprites && this.propSprites[index] != null)
		{
			SpriteRenderer SR = this.propObj.GetComponent<SpriteRenderer>();
			SR.sprite = this.propSprites[index];
		}
	}
	private void ShowProp()
	{
		if (this.propObj != null)
		{
			this.propObj.SetActive(true);
		}
	}
	private void HideProp()
	{
		if (this.propObj != null)
		{
			this.propObj.SetActive(false);
		}
	}
	/// <summary>
	/// Stops playing tracks at once, with no fade.
	/// </summary>
	private void StopAllBGM()
	{
		if (this.BGMs != null)
		{
			for (int i = 0; i < this.BGMs.Length; i++)
			{
				if (this.BGMs[i].isPlaying)
				{
					this.BGMs[i].Stop();
				}
			}
		}
	}
	/// <summary>
	/// Because only one track fades at a time, each request after the first stops the track before
	/// it: with tracks 0 and 2 playing, track 0 stops at once and track 2 fades.
	/// </summary>
	private void FadeOutBGM()
	{
		if (this.BGMs != null)
		{
			for (int i = 0; i < this.BGMs.Length; i++)
			{
				if (this.BGMs[i].isPlaying)
				{
					this.FadeOutBGMByIndex(i);
				}
			}
		}
	}
	/// <summary>
	/// Negative indexes are ignored. A different track already fading is stopped at once, while
	/// repeating the request for the fading track lets it continue from its current volume.
	/// </summary>
	private void FadeOutBGMByIndex(int index)
	{
		if (index <= -1 || this.currFadingOutBGM >= this.BGMs.Length)
		{
			return;
		}
		if (this.currFadingOutBGM > -1 && this.currFadingOutBGM != index)
		{
			this.BGMs[this.currFadingOutBGM].Stop();
		}
		this.isBGMFadingOut = true;
		this.currFadingOutBGM = index;
	}
	/// <summary>
	/// Lowers volume by 0.01 per frame, so a fade from 1 takes about 100 frames; the track then
	/// stops, so a later node naming it plays it again.
	/// </summary>
	private void UpdateBGM()
	{
		if (this.currFadingOutBGM <= -1 || this.currFadingOutBGM >= this.BGMs.Length)
		{
			return;
		}
		if (this.isBGMFadingOut)
		{
			this.BGMs[this.currFadingOutBGM].volume -= 0.01f;
			if (this.BGMs[this.currFadingOutBGM].volume <= 0f)
			{
				this.BGMs[this.currFadingOutBGM].Stop();
				this.isBGMFadingOut = false;
				this.currFadingOutBGM = -1;
			}
		}
	}
	/// <summary>
	/// Polls once per frame until the request finishes; a failed request is logged, and nothing is
	/// stored or parsed.
	/// </summary>
	private IEnumerator GetScreenplayXML()
	{
		// The legacy WWW request starts on construction; the loop yields each frame until it
		// completes.
		WWW www = new WWW(this.url);
		while (!www.isDone)
		{
			yield return 0;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			www.Dispose();
			yield break;
		}
		// The response text is wrapped as a string-valued JsonData, whose string form is that same
		// text.
		string tempdata = www.text;
		www.Dispose();
		JsonData tempJson = tempdata;
		// Overwrites the file on each run; ParseScreenplayXML reads this exact path back, so the
		// write has to come first.
		File.WriteAllText(Application.dataPath + "/DialogueTalk.json", tempJson.ToString(), Encoding.UTF8);
		Debug.Log(tempJson);
		this.ParseScreenplayXML();
	}
	/// <summary>
	/// Reads the saved JSON, keeps one data entry's XML content, saves it to TakeXml.xml under
	/// StreamingAssets, reloads it, and turns each task element under the TakeXml root into a
	/// TaskNode.
	/// </summary>
	private void ParseScreenplayXML()
	{
		FileInfo fileInfo = new FileInfo(Application.dataPath + "/DialogueTalk.json");
		StreamReader streamReader = new StreamReader(fileInfo.OpenRead(), Encoding.UTF8);
		string text = streamReader.ReadToEnd();
		streamReader.Close();
		// JsonUtility matches the JSON keys "data" and "content" to field names case-sensitively.
		ModelJson modelJson = JsonUtility.FromJson<ModelJson>(text);
		// Only the last entry's content is kept; with an empty data list, TalkXML stays null and
		// there is nothing to load.
		for (int i = 0; i < modelJson.data.Count; i++)
		{
			this.TalkXML = modelJson.data[i].content;
		}
		if (this.TalkXML == null)
		{
			return;
		}
		XmlDocument MissionTalk = new XmlDocument();
		// With no resolver, external DTDs and entities referenced by the XML are not fetched.
		MissionTalk.XmlResolver = null;
		MissionTalk.LoadXml(this.TalkXML);
		MissionTalk.Save(Application.streamingAssetsPath + "//TakeXml.xml");
		Debug.Log(this.TalkXML);
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(Application.streamingAssetsPath + "/TakeXml.xml");
		Debug.Log(xmlDoc + string.Empty + 0);
		Debug.Log(0);
		Debug.Log(xmlDoc.ChildNodes.Count);
		// If the root element has another name, SelectSingleNode returns null and reading
		// ChildNodes throws.
		XmlNodeList nodeList = xmlDoc.SelectSingleNode("TakeXml").ChildNodes;
		Debug.Log(nodeList.Count);
		// Only children with type "task" become nodes; within them, the groups that
		// TriggerTaskNode reads fill their own fields, and the others share file and effect.
		foreach (XmlElement xe1 in nodeList)
		{
			// The foreach casts every child to XmlElement, so a comment or text node among the
			// children throws InvalidCastException.
			if (xe1.GetAttribute("type") == "task")
			{
				TaskNode taskNode = new TaskNode();
				foreach (XmlElement xe2 in xe1.ChildNodes)
				{
					if (xe2.GetAttribute("type") == "index")
					{
						// int.Parse throws FormatException on non-numeric text, which ends
						// parsing.
						taskNode.index = int.Parse(xe2.InnerText);
						Debug.Log(taskNode.index);
					}
					else if (xe2.GetAttribute("type") == "name")
					{
						taskNode.name = xe2.InnerText;
					}
					else if (xe2.GetAttribute("type") == "character_pose")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.chrEffect = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "file")
							{
								taskNode.chrPic = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "character_face")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "file")
							{
								taskNode.file = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "character_extra")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "file")
							{
								taskNode.file = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "vol")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "file")
							{
								taskNode.file = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "bgm")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "file")
							{
								taskNode.bgm = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "CG")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "file")
							{
								taskNode.CGPic = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "background")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "file")
							{
								taskNode.file = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "item")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "file")
							{
								taskNode.item = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "talk")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "text")
							{
								taskNode.talkText = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "effect")
							{
								taskNode.effect = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "undefined")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "undefined")
							{
								taskNode.undefined = xe3.InnerText;
							}
						}
					}
					else if (xe2.GetAttribute("type") == "option")
					{
						foreach (XmlElement xe3 in xe2.ChildNodes)
						{
							if (xe3.GetAttribute("type") == "undefined")
							{
								taskNode.undefined = xe3.InnerText;
							}
							else if (xe3.GetAttribute("type") == "text")
							{
								// Option texts and next indexes are appended in document order, so
								// the first text pairs with the first next value.
								taskNode.optionList.Add(xe3.InnerText);
							}
							else if (xe3.GetAttribute("type") == "next")
							{
								taskNode.nextNodeList.Add(int.Parse(xe3.InnerText));
							}
						}
					}
					else if (xe2.GetAttribute("type") == "next")
					{
						// A task with no next element keeps nextNode at -1, so finishing it ends
						// the scene.
						taskNode.nextNode = int.Parse(xe2.InnerText);
					}
				}
				if (this.listOfTaskNodes.Count <= 0)
				{
					this.listOfTaskNodes = new List<TaskNode>();
				}
				this.listOfTaskNodes.Add(taskNode);
				this.taskNodeCount++;
			}
			// Raised only once a task node is listed, since UpdateTaskNode then reads element 0.
			this.isTriggerFirstTask = this.listOfTaskNodes.Count > 0;
		}
	}
	/// <summary>
	/// Starts the entrance only when rightTachie has a TachieModel component.
	/// </summary>
	private void EnterCharacter(string character)
	{
		TachieModel tm = this.rightTachie.GetComponent<TachieModel>();
		if (tm != null)
		{
			tm.StartEntering();
		}
	}
	/// <summary>
	/// Exit counterpart of EnterCharacter, also acting on rightTachie.
	/// </summary>
	private void ExitCharacter(string character)
	{
		TachieModel tm = this.rightTachie.GetComponent<TachieModel>();
		if (tm != null)
		{
			tm.StartExiting();
		}
	}
	/// <summary>
	/// One screenplay step. The constructor fills string fields with empty strings, so
	/// TriggerTaskNode's empty checks treat missing XML groups as absent, and nextNode -1 marks the
	/// last step.
	/// </summary>
	private class TaskNode
	{
		public int index;
		public string effect;
		public string file;
		public string text;
		public string chrEffect;
		public string undefined;
		public string bgdPic;
		public string bgdEffect;
		public string CGPic;
		public string CGEffect;
		public string chrPic;
		public string name;
		public string talkText;
		public string talkEffect;
		public string bgm;
		public string item;
		public List<string> optionList = new List<string>();
		public int nextNode;
		public int state;
		public List<int> nextNodeList = new List<int>();
		public TaskNode()
		{
			this.index = 0;
			this.bgdPic = "bgd_1_1";
			this.bgdEffect = string.Empty;
			this.CGPic = string.Empty;
			this.CGEffect = string.Empty;
			this.chrPic = string.Empty;
			this.chrEffect = string.Empty;
			this.name = string.Empty;
			this.talkText = string.Empty;
			this.talkEffect = string.Empty;
			this.bgm = string.Empty;
			this.item = string.Empty;
			this.state = GalgameGlobal.TASK_STT_NOT_STARTED;
			this.nextNode = -1;
			this.effect = string.Empty;
			this.file = string.Empty;
			this.text = string.Empty;
			this.undefined = string.Empty;
		}
	}
	/// <summary>
	/// One entry of the JSON data list; ParseScreenplayXML reads only content.
	/// </summary>
	[System.Serializable]
	public class SkillScript
	{
		public string content;
		public string extra;
		public int level;
		public string storyId;
	}
	/// <summary>
	/// Top-level shape of the downloaded JSON; "Data" and "data" are separate keys because
	/// JsonUtility matching is case-sensitive.
	/// </summary>
	[System.Serializable]
	public class ModelJson
	{
		public string Data;
		public List<SkillScript> data;
		public ModelJson()
		{
			this.data = new List<SkillScript>();
		}
	}
}
