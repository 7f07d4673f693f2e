/*
 * Runs a step-by-step guided tutorial over NGUI panels and an animated intro sequence. Set(step)
 * picks the text, the highlighted path or paths and the popup position for each step. SetTutorial
 * then undoes the previous highlight through Reset and backupColor, dims every other widget with
 * DisableVisible and turns off colliders with DisableCollider. Next and ClickTutorial move
 * currentStep forward, and FINISH restores everything and destroys the object. A separate intro
 * chain is driven by SetIntro, which is re-entered through the chat balloon callback and tweens
 * the map camera between the introMapPos/introMapZoom entries.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{
    const string KeyEQUIP = "EQUIP_";
    const string KeySKILL = "SKILL_";
    const string KeyCREW = "CREW_";
    const string KeyRESEARCH = "RESEARCH_";
    const string KeyVIP = "VIP_";

    /// <summary>
    /// Next advances by adding one to the enum value, so the declaration order here is the order in
    /// which the steps play.
    /// </summary>
    private enum TutorialStep
    {
        WAIT_FAIRY               //0
        , INTRODUCE_FAIRY        //1
        , READY_BATTLE           //2
        , BATTLE                 //3
        , GET_CARD             //4
        , GET_CARD2             //5        
        , CREW_SUMMON            //6
        , CREW_SUMMON_2          //7
        , CREW_SUMMON_3          //8
        , CREW_SUMMON_4          //9
        , CREW_SUMMON_5          //10
        , READY_BUY_SLOT         //11
        , SET_CREW               //12
        , SET_CREW_2             //13
        , CREW_ATTACK             //14
        , LEVELUP_PLAYER         //15
        , SKILL_TAB              //16
        , BUY_SKILL              //17
        , SKILL                  //18
        , EQUIP_TAB              //19
        , SELECT_EQUIP           //20
        , SHOP_TAB               //21
        , COMPLETE               //22    
        , FINISH                 //23    
        , OVER_LIMIT             //24    
    }

    /// <summary>
    /// Set in Start and cleared in OnDestroy, so Instance is null before Start runs and after the
    /// object is destroyed.
    /// </summary>
    private static TutorialManager _instance;
    /// <summary>
    /// The step last applied by Set; Check re-applies it and Next increments it.
    /// </summary>
    private TutorialStep currentStep;
    private int currentIdx;
    public TutorialGuidePopup guidePopup;
    /// <summary>
    /// Subtracted component-wise from each dimmed widget's color and from each dimmed label's
    /// effect color, for example (1,1,1,1) minus (0.5,0.5,0.5,0) gives (0.5,0.5,0.5,1).
    /// </summary>
    public Color disableColor;
    public UISprite selectFrameSprite;
    /// <summary>
    /// Its eventReceiverMask is switched by SetActive between layer 18 only and no layers.
    /// </summary>
    public UICamera uiCam;
    /// <summary>
    /// Mirrors the last SetActive argument; ClickTutorial does nothing while it is false.
    /// </summary>
    private bool isActive;
    /// <summary>
    /// Keyed by "parentName/childName", plus that path with "_effect" appended for a label's effect
    /// color. Holds the colors from before dimming so Reset can put them back. Because paths use
    /// only two names, two widgets with the same parent and child names share one entry.
    /// </summary>
    private Dictionary<string, Color> backupColor = new Dictionary<string, Color>();
    public static TutorialManager Instance { get { return _instance; } }

    public GameObject introObj;
    public GameObject introMapObj;
    public Camera mapCam;
    /// <summary>
    /// Index of the next intro page; SetIntro reads introMapPos and introMapZoom at introIdx + 1,
    /// so with indices 0 to 6 used both arrays need at least 8 entries.
    /// </summary>
    private int introIdx = 0;
    public float[] introMapZoom;
    public Vector3[] introMapPos;
    /// <summary>
    /// Only the entry at introIdx - 1 is active on each page, so on page 0 none of them is shown.
    /// </summary>
    public GameObject[] introSetObjs;
    public ChatBalloon introChat;
    public Vector3[] set1Positions;
    public UISprite introFadeCoverSprite;
    int set1Idx = 0;
    public GameObject set2BlingObj;
    /// <summary>
    /// Killed before new ones are started, so camera moves from different pages never run at the
    /// same time.
    /// </summary>
    Tweener mapTweener1;
    Tweener mapTweener2;
    public GameObject[] introSet4Objs;
    int set4Idx = 0;
    int set6Idx = 0;
    public Transform tearTransform;

    public GameObject presentObj;
    public UISprite presentBgSprite;
    public UILabel presentLabel;
    public UISprite presentCISprite;
    /// <summary>
    /// Hides the intro and present objects and jumps straight to OVER_LIMIT; the next Next from
    /// there goes to FINISH.
    /// </summary>
    public void InitOverLimit()
    {
        introObj.SetActive(false);
        introMapObj.SetActive(false);
        presentObj.SetActive(false);
        Set(TutorialStep.OVER_LIMIT);
    }
    /// <summary>
    /// Starts the endless bounce loop of the selection frame before the first step is applied.
    /// </summary>
    public void Init()
    {
        BounceSelectFrame();

        introObj.SetActive(false);
        introMapObj.SetActive(false);
        presentObj.SetActive(false);
        Set(TutorialStep.WAIT_FAIRY);
    }

    /// <summary>
    /// Re-applies the current step, so widgets that have appeared since the last Set also get
    /// dimmed and lose their colliders.
    /// </summary>
    public void Check()
    {
        Set(currentStep);
    }

    // Use this for initialization
    void Start()
    {
        // DontDestroyOnLoad keeps the manager, and the tutorial state on it, alive across scene
        // loads.
        _instance = this;
        DontDestroyOnLoad(_instance);        
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Example: from COMPLETE (22) the step becomes FINISH (23). OVER_LIMIT (24) is the last value,
    /// so the &gt;= check sends it to FINISH instead of past the end of the enum.
    /// </summary>
    public void Next()
    {
        GameManager.Log("Tutorial.Next  currentStep = " + currentStep);
        if (currentStep >= TutorialStep.OVER_LIMIT)
        {
            Set(TutorialStep.FINISH);
        }
        else
        {
            currentStep += 1;
            Set(currentStep);
        }
    }   

    /// <summary>
    /// Walks the hierarchy under tr and restores each widget color that DisableVisible saved. It
    /// does not descend into children holding an AfterEffectAnimation or a UIPanel; a nested panel
    /// is reached as its own entry in the FindObjectsOfType lists of the callers.
    /// </summary>
    private void Reset(Transform tr)
    {        
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);

            // With no BattleManager, every child's collider is re-enabled here as well. This
            // happens before the skip check below, so even the two skipped paths get their
            // colliders back.
            if (BattleManager.Instance == null)
            {             
                BoxCollider2D col = child.GetComponent<BoxCollider2D>();
                if (col != null)
                {
                    col.enabled = true;
                }
            }


            UIWidget widget = child.GetComponent<UIWidget>();
            string path = tr.name + "/" + child.name;


            // These two paths are never dimmed by DisableVisible, so they are skipped here and
            // their subtrees are not visited.
            if (path == "UIManager/Loading" || path == "stage/touch")
            {
                continue;
            }

            if (widget != null && backupColor.ContainsKey(path))
            {
                widget.color = backupColor[path];
                if (widget.GetType() == typeof(UILabel))
                {
                    string key = path + "_effect";
                    if (backupColor.ContainsKey(key))
                    {
                        UILabel label = (UILabel)widget;
                        label.effectColor = backupColor[key];
                    }
                }
            }


            AfterEffectAnimation effectScript = child.GetComponent<AfterEffectAnimation>();

            if (effectScript != null || child.GetComponent<UIPanel>() != null)
                continue;

            if (child.childCount > 0)
                Reset(child);
        }
    }

    /// <summary>
    /// Disables every BoxCollider2D under tr except the one whose "parent/child" path equals
    /// ignore. An empty ignore matches nothing and so disables them all. Children without a
    /// collider are still descended into.
    /// </summary>
    private void DisableCollider(Transform tr, string ignore)
    {        
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);
            BoxCollider2D col = child.GetComponent<BoxCollider2D>();
            if (col != null)
            {
                string path = tr.name + "/" + child.name;
                // On a match the ignored child is enabled and its own children keep their state;
                // the loop goes on to the siblings after it.
                if (path == ignore)
                {       
                    col.enabled = true;
                    
                    GameManager.Log("AAAAAAAA      " + path);
                    continue;
                }                

                if (path == "etc/btn_attack")
                {
                    GameManager.Log("BBBBBBBBBBBBB    " + col.offset +"//" + col.size);   
                }
                col.enabled = false;
            }

            if (child.childCount > 0)
                DisableCollider(child, ignore);
        }
    }

    /// <summary>
    /// Re-enables every BoxCollider2D in the subtree with no exceptions.
    /// </summary>
    private void EnableCollider(Transform tr)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);
            BoxCollider2D col = child.GetComponent<BoxCollider2D>();
            if (col != null)
            {
                col.enabled = true;                
            }

            if (child.childCount > 0)
                EnableCollider(child);
        }
    }     

    /// <summary>
    /// Places the bouncing frame over the widget on child, copying its size and pivot. When child
    /// has no UIWidget the frame keeps its previous state, which after SetTutorial is hidden.
    /// </summary>
    private void SetSelectFrame(Transform child)
    {
        UIWidget widget = child.GetComponent<UIWidget>();
        if (widget != null)
        {
            selectFrameSprite.gameObject.SetActive(true);
            selectFrameSprite.width = widget.width;
            selectFrameSprite.height = widget.height;
            selectFrameSprite.pivot = widget.pivot;
            // The widget's world position is offset by this manager's own position.
            selectFrameSprite.transform.position = widget.transform.position + transform.position;
            // Switching the pivot back to Center after positioning uses NGUI's pivot setter, which
            // shifts the transform so the rectangle stays where it is. The frame then scales
            // around the widget's centre.
            selectFrameSprite.pivot = UIWidget.Pivot.Center;            
        }
    }

    /// <summary>
    /// One cycle takes about one second: 0.25 s up to 1.1, 0.25 s back to 1.0, then a 0.5 s Invoke
    /// before the next call. It keeps running whether or not the frame is shown.
    /// </summary>
    private void BounceSelectFrame()
    {
        selectFrameSprite.transform.DOScale(1.1f, 0.25f).OnComplete(() =>
            {
                selectFrameSprite.transform.DOScale(1.0f, 0.25f).OnComplete(() =>
                    {
                        Invoke("BounceSelectFrame", 0.5f);
                    });
            });
    }

    /// <summary>
    /// Dims every widget under tr except the ignore path. The ignored child gets the selection
    /// frame, and its subtree is left untouched because the recursion only happens in the else
    /// branch.
    /// </summary>
    private void DisableVisible(Transform tr, string ignore)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);
            string path = tr.name + "/" + child.name;

            if (path == "UIManager/Loading" || path == "stage/touch")
            {
                continue;
            }

            if (path == ignore)
            {
                SetSelectFrame(child);
            }
            else
            {
                UIWidget widget = child.GetComponent<UIWidget>();
                // The ContainsKey check stops a widget from being darkened twice in one pass.
                // SetTutorial clears backupColor after Reset, so the next pass starts fresh.
                if (widget != null && backupColor.ContainsKey(path) == false)
                {
                    backupColor.Add(path, widget.color);
                    widget.color -= disableColor;
                    if (widget.GetType() == typeof(UILabel))
                    {                        
                        UILabel label = (UILabel)widget;
                        string key = path + "_effect";
                        backupColor.Add(key, label.effectColor);
                        label.effectColor -= disableColor;
                    }
                }

                AfterEffectAnimation effectScript = child.GetComponent<AfterEffectAnimation>();

                if (effectScript != null || child.GetComponent<UIPanel>() != null)
                    continue;

                if (child.childCount > 0)
                    DisableVisible(child, ignore);
            }
        }
    }

    /// <summary>
    /// List variant: every listed path stays lit and its subtree is skipped, but only the first
    /// entry gets the selection frame. Label effect colors are not changed in this variant, so
    /// Reset finds no "_effect" key for them.
    /// </summary>
    private void DisableVisible(Transform tr, List<string> ignore)
    {
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform child = tr.GetChild(i);
            string path = tr.name + "/" + child.name;

            if (path == "UIManager/Loading" || path == "stage/touch")
            {
                continue;
            }

            if (ignore.Contains(path))
            {
                if (ignore[0] == path)
                {
                    SetSelectFrame(child);
                }
            }
            else
            {
                UIWidget widget = child.GetComponent<UIWidget>();
                if (widget != null && backupColor.ContainsKey(path) == false)
                {
                    backupColor.Add(path, widget.color);
                    widget.color -= disableColor;
                }

                AfterEffectAnimation effectScript = child.GetComponent<AfterEffectAnimation>();

                if (effectScript != null || child.GetComponent<UIPanel>() != null)
                    continue;

                if (child.childCount > 0)
                    DisableVisible(child, ignore);
            }
        }
    }

    /// <summary>
    /// The guide text is looked up by the step's enum name, for example "CREW_SUMMON", before the
    /// switch; cases that clear it make SetTutorial hide the popup. Cases that return early apply
    /// their own highlighting, and the rest reach the single-path SetTutorial at the end.
    /// </summary>
    private void Set(TutorialStep step)
    {
        currentStep = step;

        string currentTutorialText = GameManager.Instance.GetTextTutorial(currentStep.ToString());
        string ignore = string.Empty;
        List<string> ignores = new List<string>();

        TutorialPosition popupPos = TutorialPosition.LEFT_TOP;

        switch (currentStep)
        {
            // With SetActive(false), ClickTutorial's isActive check returns early, so the step is
            // left through the highlighted control rather than a tap on the tutorial.
            case TutorialStep.WAIT_FAIRY:
                SetActive(false);
                // No text is shown; the fairy stays lit and clickable while everything else is
                // dimmed.
                ignore = "etc/fairy";
                currentTutorialText = string.Empty;
                break;

            case TutorialStep.INTRODUCE_FAIRY:
                SetActive(true);
                popupPos = TutorialPosition.LEFT_MIDDLE;
                break;

            // The empty ignore dims every widget and shows no frame, leaving only the popup text.
            case TutorialStep.READY_BATTLE:
                SetActive(true);
                ignore = string.Empty;
                popupPos = TutorialPosition.RIGHT_MIDDLE;
                break;

            // No dimming here: after the reset, every collider except the attack button's is
            // disabled and the popup is hidden.
            case TutorialStep.BATTLE:                
                BattleManager.Instance.ShowTutorialMonster();                
                SetActive(false);
                guidePopup.Hide();
                ResetTutorial();
                SetDisableCollider("etc/btn_attack");
                return;                

            // Both paths stay lit, but only the first keeps its collider and gets the frame.
            // ClickTutorial at this step opens the crew page instead of calling Next.
            case TutorialStep.GET_CARD:
                SetActive(true);                
                ignores.Add("bottom_menu/btn_crew");
                ignores.Add("ngui/card");                 
                popupPos = TutorialPosition.RIGHT_TOP;
                SetTutorial(currentTutorialText, ignores, popupPos);
                return;

            case TutorialStep.GET_CARD2:
                currentTutorialText = string.Empty;
                ignore = "crew_grid/crew_list_item_0";
                SetActive(false);
                break;

            case TutorialStep.CREW_SUMMON:
                SetActive(true);
                popupPos = TutorialPosition.RIGHT_TOP;
                break;

            case TutorialStep.CREW_SUMMON_2:
                SetActive(false);
                ignore = "info_window/btn_evolve";
                currentTutorialText = string.Empty;
                break;

            // The list variant lets both the button and its summon_effect parent stay undimmed,
            // while only the button stays clickable.
            case TutorialStep.CREW_SUMMON_3:
                SetActive(false);
                currentTutorialText = string.Empty;
                ignores.Add("summon_effect/btn");
                ignores.Add("crew_info/summon_effect");
                SetTutorial(currentTutorialText, ignores, popupPos);
                return;

            case TutorialStep.CREW_SUMMON_4:
                SetActive(false);
                currentTutorialText = string.Empty;
                ignores.Add("upgrade/btn");   
                ignores.Add("crew_info/upgrade");
                SetTutorial(currentTutorialText, ignores, popupPos);
                return;                

            case TutorialStep.CREW_SUMMON_5:
                SetActive(false);
                ignore = "info_window/btn_close";
                currentTutorialText = string.Empty;
                break;

            case TutorialStep.READY_BUY_SLOT:
                SetActive(false);
                ignore = "crew_frame1/crew_item1";
                popupPos = TutorialPosition.RIGHT_MIDDLE;
                break;

            case TutorialStep.SET_CREW:
                SetActive(false);
                ignore = "crew_frame1/crew_item1";
                popupPos = TutorialPosition.RIGHT_MIDDLE;
                break;

            case TutorialStep.SET_CREW_2:
                SetActive(false);
                ignore = "grid/crew_list_item0";
                currentTutorialText = string.Empty;
                popupPos = TutorialPosition.RIGHT_MIDDLE;
                // Unlike the other steps, the highlighting is applied after a 0.1 second wait, so
                // it acts on the hierarchy as it is at that moment.
                StartCoroutine(DelaySetTutorial(currentTutorialText, ignore, popupPos));               
                return;

            case TutorialStep.CREW_ATTACK:
                SetActive(false);
                ignore = "bottom_menu/btn_info";
                popupPos = TutorialPosition.RIGHT_BOTTOM;
                break;

            case TutorialStep.LEVELUP_PLAYER:                
                SetActive(false);
                ignore = "info/player";
                popupPos = TutorialPosition.RIGHT_TOP;
                
                SetTutorial(currentTutorialText, ignore, popupPos);
                // The cast requires the info page to be the current main page; any other page type
                // throws InvalidCastException. The frame is then moved from the SetTutorial
                // placement to the player item's "frame2" child.
                InfoPage info = (InfoPage)MainManager.Instance.currentMainPage;
                SetSelectFrame(info.playerItem.transform.FindChild("frame2"));                
                return;

            case TutorialStep.SKILL_TAB:
                SetActive(false);
                ignore = "bottom_menu/btn_skill";
                popupPos = TutorialPosition.LEFT_TOP;
                break;

            case TutorialStep.BUY_SKILL:
                SetActive(false);
                ignore = "skill1/level_btn_bg";
                popupPos = TutorialPosition.LEFT_TOP;
                break;

            case TutorialStep.SKILL:
                SetActive(false);
                ignore = "skill/btn_skill1";
                popupPos = TutorialPosition.LEFT_BOTTOM;                
                SetTutorial(currentTutorialText, ignore, popupPos);
                // Same pattern: highlight by path, then re-place the frame on the first skill
                // button's "frame" child.
                SetSelectFrame(BattleManager.Instance.skillButtons[0].transform.FindChild("frame"));                
                return;

            case TutorialStep.EQUIP_TAB:
                SetActive(false);
                ignores.Add("bottom_menu/btn_equip");
                // The stage stays lit but loses its collider, because the list variant exempts
                // only the first path from DisableCollider.
                ignores.Add("battle/stage");
                popupPos = TutorialPosition.RIGHT_MIDDLE;
                SetTutorial(currentTutorialText, ignores, popupPos);
                return;                

            case TutorialStep.SELECT_EQUIP:
                SetActive(false);
                ignore = "equip/equip_frame1";
                popupPos = TutorialPosition.LEFT_BOTTOM;
                SetTutorial(currentTutorialText, ignore, popupPos);
                EquipmentPage equip = (EquipmentPage)MainManager.Instance.currentMainPage;
                // After SetTutorial has switched off every collider except equip_frame1, all slot
                // colliders are turned back on, so any slot can be picked while only the first is
                // lit.
                EnableCollider(equip.slotTransform);
                return;

            case TutorialStep.SHOP_TAB:
                SetActive(false);
                popupPos = TutorialPosition.LEFT_TOP;
                ignores.Add("bottom_menu/btn_shop");
                ignores.Add("equip/character");
                SetTutorial(currentTutorialText, ignores, popupPos);
                return;
                                
            case TutorialStep.COMPLETE:
                SetActive(true);
                ignore = string.Empty;
                popupPos = TutorialPosition.LEFT_MIDDLE;
                break;

            case TutorialStep.FINISH:
                // The normal path marks the tutorial as done in PlayerData and starts the
                // post-tutorial flow. The over-limit path only stores the TutorialOverLimit flag
                // in PlayerPrefs.
                if (BattleManager.Instance.isOverLimit == false)
                {
                    MainManager.Instance.OnInfoPage();
                    GameManager.Instance.PlayerData.tutorial = true;
                    BattleManager.Instance.StartWaitFairy();
                    BattleManager.Instance.ShowRatePopup();
                    BattleManager.Instance.OpenSpecialPopup();
                }
                else
                {
                    PlayerPrefs.SetInt("TutorialOverLimit", 1);
                }
                ResetTutorial();

                // Unlike ResetTutorial, this loop also includes the panel named "tutorial", so
                // every collider in every panel ends up enabled.
                UIPanel[] panels = FindObjectsOfType<UIPanel>();

                for(int i = 0; i < panels.Length; i++)
                {
                    EnableCollider(panels[i].transform);
                }

                // SetActive(false) restores whichever of page or popup is current before the
                // object is destroyed; OnDestroy then clears the instance.
                SetActive(false);

                Destroy(this.gameObject);
                Destroy(this);

                return;

            case TutorialStep.OVER_LIMIT:
                SetActive(true);
                ignore = string.Empty;
                popupPos = TutorialPosition.LEFT_MIDDLE;
                break;
        }

        SetTutorial(currentTutorialText, ignore, popupPos);
    }

    /// <summary>
    /// Restores colors and colliders on every panel except the one named "tutorial", which is never
    /// dimmed. It then empties the backup and hides the frame.
    /// </summary>
    public void ResetTutorial()
    {
        UIPanel[] panels = FindObjectsOfType<UIPanel>();

        for (int i = 0; i < panels.Length; i++)
        {
            if(panels[i].name == "tutorial")
            {
                continue;
            }
            Reset(panels[i].transform);
            EnableCollider(panels[i].transform);
        }

        backupColor.Clear();

        selectFrameSprite.gameObject.SetActive(false);
    }                   



    /// <summary>
    /// Collider-only counterpart of SetTutorial: colors are left alone and only the ignore path
    /// stays clickable.
    /// </summary>
    private void SetDisableCollider(string ignore)
    {
        UIPanel[] panels = FindObjectsOfType<UIPanel>();

        for (int i= 0; i < panels.Length; i++)
        {
            if (panels[i].name == "tutorial")
            {
                continue;
            }
            DisableCollider(panels[i].transform, ignore);
        }
    }

    IEnumerator DelaySetTutorial(string currentTutorialText, string ignore, TutorialPosition popupPos)
    {
        yield return new WaitForSeconds(0.1f);
        SetTutorial(currentTutorialText, ignore, popupPos);
    }

    /// <summary>
    /// Order matters: Reset runs while backupColor still holds the previous step's originals, and
    /// only then is it cleared. Clearing first would leave the old dimming in place. Skipping the
    /// clear would make DisableVisible's ContainsKey check skip those widgets and keep stale colors
    /// around.
    /// </summary>
    private void SetTutorial(string currentTutorialText, string ignore, TutorialPosition popupPos)
    {
        UIPanel[] panels = FindObjectsOfType<UIPanel>();

        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].name == "tutorial")
            {
                continue;
            }
            Reset(panels[i].transform);
        }

        backupColor.Clear();

        selectFrameSprite.gameObject.SetActive(false);        

        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].name == "tutorial")
            {
                continue;
            }
            DisableVisible(panels[i].transform, ignore);
            // Colliders are not re-enabled by the reset above (except when BattleManager is null).
            // This call enables only the ignored path and disables the rest.
            DisableCollider(panels[i].transform, ignore);
        }

        if (string.IsNullOrEmpty(currentTutorialText) == false)
        {
            guidePopup.SetMessage(currentTutorialText, popupPos);
        }
        else
        {
            guidePopup.Hide();
        }
    }

    /// <summary>
    /// The list must hold at least one path: ignore[0] gets both the frame and the only enabled
    /// collider, and an empty list throws ArgumentOutOfRangeException.
    /// </summary>
    private void SetTutorial(string currentTutorialText, List<string> ignore, TutorialPosition popupPos)
    {
        UIPanel[] panels = FindObjectsOfType<UIPanel>();

        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].name == "tutorial")
            {
                continue;
            }
            Reset(panels[i].transform);
        }

        backupColor.Clear();

        selectFrameSprite.gameObject.SetActive(false);        

        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].name == "tutorial")
            {
                continue;
            }
            DisableVisible(panels[i].transform, ignore);
            DisableCollider(panels[i].transform, ignore[0]);
        }

        if (string.IsNullOrEmpty(currentTutorialText) == false)
        {
            guidePopup.SetMessage(currentTutorialText, popupPos);
        }
        else
        {
            guidePopup.Hide();
        }
    }

    /// <summary>
    /// With true, the UI camera passes events only to layer 18, and pages and popups are both
    /// deactivated. With false, the mask becomes 0 and either the current popup or, when there is
    /// none, the page is reactivated.
    /// </summary>
    public void SetActive(bool popup)
    {
        isActive = popup;
        uiCam.eventReceiverMask = popup ? (1 << 18) : (0);
        if (UIManager.Instance != null)
        {
            if (popup == false)
            {
                if (UIManager.Instance.GetCurrentPopup() != null)
                {
                    UIManager.Instance.PageActive(false);
                    UIManager.Instance.PopupActive(true);
                }
                else
                {
                    UIManager.Instance.PageActive(true);
                    UIManager.Instance.PopupActive(false);
                }
            }
            else
            {
                UIManager.Instance.PageActive(false);
                UIManager.Instance.PopupActive(false);
            }
        }
    }

    /// <summary>
    /// Taps only act while SetActive(true) is in force; at GET_CARD the crew page opens and the
    /// step does not advance here.
    /// </summary>
    public void ClickTutorial()
    {
        if (isActive == false)
        {
            return;
        }

        if (currentStep == TutorialStep.GET_CARD)
        {
            MainManager.Instance.OnCrewPage();
        }        
        else
        {            
            Next();
        }
    }    

    #region Intro
    /// <summary>
    /// SetActive(true) blocks page and popup input during the intro. The fade-in runs alongside the
    /// first SetIntro call.
    /// </summary>
    public void InitIntro()
    {
        SetActive(true);

        introIdx = 0;

        guidePopup.Hide();


        introObj.SetActive(true);
        introMapObj.SetActive(true);
        FadeInIntro();
        SetIntro();
        GameManager.Instance.PlayBGM("BGM_intro");
    }

    /// <summary>
    /// The cover starts opaque and fades to transparent over one second, then is deactivated so it
    /// stops covering the scene.
    /// </summary>
    void FadeInIntro()
    {
        introFadeCoverSprite.gameObject.SetActive(true);
        introFadeCoverSprite.alpha = 1f;
        DOTween.To(() => introFadeCoverSprite.alpha, x => introFadeCoverSprite.alpha = x, 0f, 1f).OnComplete(() =>
        {
            introFadeCoverSprite.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Each call shows one intro page. IntroMessage hands the text to introChat with SetIntro as
    /// the callback, so finishing a message starts the next page. When introIdx reaches 7, the
    /// cover fades in over one second and control passes to the title animation.
    /// </summary>
    void SetIntro()
    {
        if(introIdx >= 7)
        {
            introFadeCoverSprite.gameObject.SetActive(true);
            introFadeCoverSprite.alpha = 0f;
            DOTween.To(() => introFadeCoverSprite.alpha, x => introFadeCoverSprite.alpha = x, 1f, 1f).OnComplete(() =>
            {
                introObj.SetActive(false);
                TitleManager title = GameObject.FindObjectOfType<TitleManager>();
                title.StartAni();
                GameManager.Instance.PlayRandomBGM();
                UIManager.Instance.PageActive(false);
                UIManager.Instance.PopupActive(true);
            });
            return;
        }
        // Text keys are one-based: page 0 loads "INTRO1" and page 6 loads "INTRO7".
        string message = GameManager.Instance.GetTextTutorial("INTRO" + (introIdx + 1));

        for(int i = 0; i < introSetObjs.Length; i++)
        {
            introSetObjs[i].SetActive(i == (introIdx - 1));
        }

        float delay = 0f;
        float aniDelay = 0f;
        float duration = 0f;
        switch (introIdx)
        {
            // Page 0 snaps the camera to entry 0, moves it toward entry 1 after 3 s over 2.5 s,
            // and shows the text after 3.5 s. Other pages keep delay, aniDelay and duration at 0,
            // so their moves happen at once and their text appears on the next frame.
            case 0:
                delay = 3.5f;
                aniDelay = 3f;
                duration = 2.5f;
                
                mapCam.transform.localPosition = introMapPos[introIdx];
                mapCam.orthographicSize = introMapZoom[introIdx];
                break;
            case 1:
                IntroSet1();
                break;
            // Page 4 starts revealing its objects half a second in; pages 1 and 6 start repeating
            // animations right away.
            case 4:
                Invoke("IntroSet4", 0.5f);
                break;
            case 6:
                IntroSet6();
                break;
        }
        StartCoroutine(IntroMessage(message, delay));
        if(mapTweener1 != null)
        {
            mapTweener1.Kill();
        }
        if (mapTweener2 != null)
        {
            mapTweener2.Kill();
        }
        mapTweener1 = mapCam.transform.DOLocalMove(introMapPos[introIdx + 1], duration).SetDelay(aniDelay);
        mapTweener2 = DOTween.To(() => mapCam.orthographicSize, x => mapCam.orthographicSize = x, introMapZoom[introIdx + 1], duration).SetDelay(aniDelay);
        // Incremented only after the tweens are started, so they target entry introIdx + 1 of the
        // page being shown.
        introIdx++;
    }

    IEnumerator IntroMessage(string message, float delay)
    {
        yield return new WaitForSeconds(delay);
        introChat.SetIntroMessage(message, SetIntro);
    }

    /// <summary>
    /// Reschedules itself every second, stepping introSetObjs[0] through set1Positions and wrapping
    /// to 0. Only position 0 uses the unmirrored scale; every other position flips it horizontally.
    /// </summary>
    void IntroSet1()
    {
        introSetObjs[0].transform.localScale = (set1Idx == 0) ? Vector3.one : new Vector3(-1f, 1f, 1f);
        introSetObjs[0].transform.localPosition = set1Positions[set1Idx];
        set1Idx++;
        if(set1Idx >= set1Positions.Length)
        {
            set1Idx = 0;
        }

        Invoke("IntroSet1", 1f);
    }

    /// <summary>
    /// Shows one more of introSet4Objs every half second and stops rescheduling once the last one
    /// is active.
    /// </summary>
    void IntroSet4()
    {
        introSet4Objs[set4Idx].SetActive(true);
        set4Idx++;
        if(set4Idx < introSet4Objs.Length)
        {
            Invoke("IntroSet4", 0.5f);
        }
    }

    /// <summary>
    /// Three-state loop every 0.5 s, a full cycle of 1.5 s: tear hidden, then shown at y 1250, then
    /// at y 1213, then back to hidden.
    /// </summary>
    void IntroSet6()
    {

        switch (set6Idx)
        {
            case 0:
                tearTransform.gameObject.SetActive(false);
                set6Idx++;
                break;
            case 1:
                tearTransform.gameObject.SetActive(true);
                tearTransform.localPosition = new Vector3(16f, 1250f, 0f);
                set6Idx++;
                break;
            case 2:
                tearTransform.gameObject.SetActive(true);
                tearTransform.localPosition = new Vector3(16f, 1213f, 0f);
                set6Idx = 0;
                break;
        }

        Invoke("IntroSet6", 0.5f);

    }

    /// <summary>
    /// Timeline: the CI sprite and label fade in over 2 s. At 2 s the sound plays. At 4 s DelayInit
    /// starts the intro pages and all three elements begin a 2 s fade-out. At 6 s the BGM starts
    /// and the object is hidden.
    /// </summary>
    void ShowCI()
    {
        presentObj.SetActive(true);
        presentBgSprite.alpha = 1f;
        presentCISprite.alpha = 0f;
        presentLabel.alpha = 0f;
        DOTween.To(() => presentCISprite.alpha, x => presentCISprite.alpha = x, 1f, 2f).OnComplete(() =>
        {
            Invoke("DelayInit", 2f);
            GameManager.Instance.PlayEffect("Present_Tada");            
            DOTween.To(() => presentCISprite.alpha, x => presentCISprite.alpha = x, 0f, 2f).SetDelay(2f).OnComplete(()=>
            {
                GameManager.Instance.PlayBGM("BGM_intro");
                presentObj.SetActive(false);
            });
            DOTween.To(() => presentBgSprite.alpha, x => presentBgSprite.alpha = x, 0f, 2f).SetDelay(2f);
            DOTween.To(() => presentLabel.alpha, x => presentLabel.alpha = x, 0f, 2f).SetDelay(2f);
        });
        DOTween.To(() => presentLabel.alpha, x => presentLabel.alpha = x, 1f, 2f);
    }

    /// <summary>
    /// Parameterless target for Invoke, which calls methods by name.
    /// </summary>
    void DelayInit()
    {
        SetIntro();
    }
    void HideCI()
    {
        
    }
    #endregion
}
