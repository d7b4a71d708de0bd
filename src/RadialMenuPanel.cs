/*
 * Shows a radial action menu around a hotspot or inventory item, with up to four action buttons
 * (examine, speak, use, take) and an optional item slot in the centre. Open records the actions,
 * clamps the panel inside the screen borders and starts a timed cascade: base and centre scale in,
 * arrows follow at 0.125 s, buttons at 0.25 s, and input is enabled at 0.5 s. A trigger method
 * logs the choice, stores the chosen action as ClosingAction and calls Close, which plays the
 * cascade in reverse and ends in CloseNow, where the action is fired or handed to the inventory
 * screen. A null action keeps its button and arrow hidden throughout. Pause messages and clicks
 * outside the menu cut these sequences short through the StopAll methods and CloseInstantly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every serialized sprite and button reference below is dereferenced without null checks in Awake
/// and the open and close paths, so all of them must be assigned in the scene.
/// </summary>
public class RadialMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Root of the whole menu; it is deactivated in Awake and whenever a close completes, and
    /// activated only by Open.
    /// </summary>
    public UIPanel Panel;
    public RadialMenuExamine ExamineButton;
    public RadialMenuUse UseButton;
    public RadialMenuSpeak SpeakButton;
    public RadialMenuTake TakeButton;
    public Transform ItemTransform;
    /// <summary>
    /// Each entry's Item value must be unique, because ProcessItems adds them to a Dictionary with
    /// Add, which throws on a duplicate key.
    /// </summary>
    public RadialMenuInventoryItem[] Items;

    public UISprite Examine;
    public UISprite Use;
    public UISprite Speak;
    public UISprite Take;
    public UISprite Center;
    /// <summary>
    /// These scale fields are captured once by GetTransformsAll and serve as the targets for
    /// pop-in, since the sprites are zeroed between uses.
    /// </summary>
    protected Vector3 Examine_Scale;
    protected Vector3 Use_Scale;
    protected Vector3 Speak_Scale;
    protected Vector3 Take_Scale;

    public UISprite ExamineBG1;
    public UISprite ExamineBG2;
    public UISprite UseBG1;
    public UISprite UseBG2;
    public UISprite SpeakBG1;
    public UISprite SpeakBG2;
    public UISprite TakeBG1;
    public UISprite TakeBG2;
    protected Vector3 ExamineBG1_Scale;
    protected Vector3 ExamineBG2_Scale;
    protected Vector3 UseBG1_Scale;
    protected Vector3 UseBG2_Scale;
    protected Vector3 SpeakBG1_Scale;
    protected Vector3 SpeakBG2_Scale;
    protected Vector3 TakeBG1_Scale;
    protected Vector3 TakeBG2_Scale;

    public UISprite LeftArrow;
    public UISprite RightArrow;
    public UISprite UpArrow;
    public UISprite DownArrow;
    protected Vector3 LeftArrow_Scale;
    protected Vector3 RightArrow_Scale;
    protected Vector3 UpArrow_Scale;
    protected Vector3 DownArrow_Scale;

    public UISprite Base;
    public UISprite Star;
    public UISprite Inventory;
    protected Vector3 Base_Scale;
    protected Vector3 Center_Scale;
    protected Vector3 Inventory_Scale;

    /// <summary>
    /// A null action means the matching button, arrow and their animations are skipped.
    /// ClearActions nulls all of them after each close.
    /// </summary>
    protected HotspotAction ExamineAction;
    protected HotspotAction UseAction;
    protected HotspotAction SpeakAction;
    protected HotspotAction TakeAction;
    protected HotspotAction ItemAction;

    /// <summary>
    /// bFinishedOpening turns true only at the end of FinishOpening. bOpen is set by Open and
    /// cleared at the start of Close, so it is already false while the closing coroutines still
    /// run.
    /// </summary>
    protected bool bFinishedOpening;
    protected bool bOpen;
    /// <summary>
    /// Counts Update calls since Open and stops at 2. The trigger methods act only once it exceeds
    /// 1.
    /// </summary>
    protected int OpenFrames;

    /// <summary>
    /// Clamp limits in panel coordinates, centred on a 1920 by 1080 layout and set by StoreBounds.
    /// </summary>
    protected float MinX;
    protected float MaxX;
    protected float MaxY;
    protected float MinY;

    /// <summary>
    /// Lets HideAll zero the sprites only after their authored scales have been captured.
    /// </summary>
    protected bool bTransformsStored;

    protected Hashtable ScaleFromZeroHashtable;
    protected Hashtable ScaleToZeroHashtable;
    protected Hashtable BounceItemHashtable;

    /// <summary>
    /// Maps an item type to its slot object. ProcessItems fills it, and Open uses it to pick
    /// SelectedItem.
    /// </summary>
    protected Dictionary<PublicConstants.ItemType, RadialMenuInventoryItem> ItemMap;
    protected RadialMenuInventoryItem SelectedItem;
    protected RadialMenuItemButton ItemButton;

    /// <summary>
    /// The action chosen by a trigger method. CloseNow runs it after the close-out animation. When
    /// it is null, CloseNow only broadcasts a close message.
    /// </summary>
    protected HotspotAction ClosingAction;
    protected InventoryScreenItem CurrentItem;
    protected Hotspot CurrentHotspot;
    /// <summary>
    /// Chooses where CloseNow sends the ClosingAction and which close message is broadcast.
    /// </summary>
    protected bool FromInventoryPanel;

    protected AudioSource ClickSound;

    /// <summary>
    /// EZAnimation handles are kept so that StopAllOpening and StopAllClosing can halt the arrow
    /// and button scale-ins.
    /// </summary>
    protected EZAnimation UpArrowOut;
    protected EZAnimation DownArrowOut;
    protected EZAnimation LeftArrowOut;
    protected EZAnimation RightArrowOut;
    protected EZAnimation UpArrowIn;
    protected EZAnimation DownArrowIn;
    protected EZAnimation LeftArrowIn;
    protected EZAnimation RightArrowIn;
    protected EZAnimation ExamineIn;
    protected EZAnimation UseIn;
    protected EZAnimation SpeakIn;
    protected EZAnimation TakeIn;

    /// <summary>
    /// Margins kept clear on each edge of the 1920 by 1080 layout. StoreBounds reads them once, in
    /// Awake.
    /// </summary>
    public float Border_Top = 100;
    public float Border_Bottom = 100;
    public float Border_Left = 100;
    public float Border_Right = 100;
    
    /// <summary>
    /// Static handle set by Awake or EditorAwake; the last instance to run either one wins.
    /// </summary>
    static RadialMenuPanel Instance;
    public static RadialMenuPanel GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Does the same setup as Awake, but reaches the button scripts through GetComponent on the
    /// sprites instead of the serialized button fields.
    /// </summary>
    public void EditorAwake()
    {
        Instance = this;
        ItemButton = gameObject.GetComponentInChildren<RadialMenuItemButton>();
        ItemButton.SetRadialMenuPanel(this);
        StoreBounds();
        ProcessItems();
        CreateHashtables();
        // Scales are read after ProcessItems and before any HideAll, so the stored values are the
        // authored ones rather than zero.
        GetTransformsAll();
        NGUITools.SetActive(Panel.gameObject, false);

        Examine.GetComponent<RadialMenuExamine>().SetMenu(this);
        Use.GetComponent<RadialMenuUse>().SetMenu(this);
        Speak.GetComponent<RadialMenuSpeak>().SetMenu(this);
        Take.GetComponent<RadialMenuTake>().SetMenu(this);
        Center.GetComponent<RadialMenuItem>().SetMenu(this);
    }

    void Awake()
    {
        Instance = this;
        ItemButton = gameObject.GetComponentInChildren<RadialMenuItemButton>();
        ItemButton.SetRadialMenuPanel(this);
        StoreBounds();
        ProcessItems();
        CreateHashtables();
        GetTransformsAll();
        NGUITools.SetActive(Panel.gameObject, false);

        ExamineButton.SetMenu(this);
        UseButton.SetMenu(this);
        SpeakButton.SetMenu(this);
        TakeButton.SetMenu(this);
        Center.GetComponent<RadialMenuItem>().SetMenu(this);
    }
    // items
    void ProcessItems()
    {
        ItemMap = new Dictionary<PublicConstants.ItemType, RadialMenuInventoryItem>();

        // Shrinks each item to 80% of its authored scale and stores that value, so hover and
        // pop-in can restore it. For example, 1.0 becomes 0.8. The item is then hidden until Open
        // selects it.
        foreach (RadialMenuInventoryItem R in Items)
        {
            R.SetScale(R.transform.localScale * 0.8f);
            R.transform.localScale = R.GetScale();
            ItemMap.Add(R.Item, R);
            NGUITools.SetActiveSelf(R.gameObject, false);
        }
    }
    
    /// <summary>
    /// The three listeners are added here and removed in OnDisable, so the menu hears them only
    /// while enabled.
    /// </summary>
    void OnEnable()
    {
        Messenger<bool>.AddListener(MessengerMessageType.NullClickRegistered, OnNullClick);
        Messenger<bool>.AddListener(MessengerMessageType.PauseGame, OnPauseGame);
        Messenger<bool>.AddListener(MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd);

    }
    void OnDisable()
    {
        Messenger<bool>.RemoveListener(MessengerMessageType.NullClickRegistered, OnNullClick);
        Messenger<bool>.RemoveListener(MessengerMessageType.PauseGame, OnPauseGame);
        Messenger<bool>.RemoveListener(MessengerMessageType.InitialSceneSetupEnd, SceneSetupEnd);
    }
    void SceneSetupEnd(bool b)
    {
        // Click stays silent until this effect has been fetched at the end of scene setup.
        ClickSound = AudioManager.GetInstance().GetLevelEffect("Click");
    }

    /// <summary>
    /// If the menu is still animating in, it is shut at once and reported as closed from the
    /// inventory panel. If it is fully open, only the buttons that have an action are disabled, so
    /// the menu stays visible.
    /// </summary>
    public void Pause()
    {
        if (bOpen)
        {
            if (!bFinishedOpening)
            {
                CloseInstantly();
                Messenger<bool>.Broadcast(MessengerMessageType.RadialMenuClosesFromInventoryPanel, true);
            }
            else
            {
                if (ExamineAction != null)
                {
                    ExamineButton.Disable();
                }

                if (SpeakAction != null)
                {
                    SpeakButton.Disable();
                }

                if (UseAction != null)
                {
                    UseButton.Disable();
                }

                if (TakeAction != null)
                {
                    TakeButton.Disable();
                }
            }
        }
    }

    /// <summary>
    /// Re-enables exactly the buttons that Pause could have disabled, namely those with a non-null
    /// action, whenever the menu is open.
    /// </summary>
    public void Resume()
    {
        if (bOpen)
        {
            if (ExamineAction != null)
            {
                ExamineButton.Enable();
            }

            if (SpeakAction != null)
            {
                SpeakButton.Enable();
            }

            if (UseAction != null)
            {
                UseButton.Enable();
            }

            if (TakeAction != null)
            {
                TakeButton.Enable();
            }
        }
    }
    /// <summary>
    /// Both branches end in CloseInstantly. When the menu is still animating in, the opening
    /// coroutines and tweens are stopped first so they cannot re-show parts of the hidden panel.
    /// </summary>
    void OnPauseGame(bool b)
    {
        if (bOpen)
        {
            if (bFinishedOpening)
            {
                CloseInstantly();
            }
            else
            {
                StopAllOpening();
                CloseInstantly();
            }
        }
        else
        {
            // With bOpen false, a close-out may still be running. Stopping its coroutines cancels
            // the pending CloseNow, so ClosingAction is never triggered, and CloseInstantly then
            // clears it.
            StopAllClosing();
            CloseInstantly();
        }
    }
    /// <summary>
    /// A click outside the menu closes it only when it is fully open. ClosingAction is null here,
    /// so CloseNow just broadcasts the close message.
    /// </summary>
    void OnNullClick(bool b)
    {
        if (bOpen && bFinishedOpening)
        {
            Click();
            Close();
        }
    }
    /// <summary>
    /// On hover the item is scaled by 1.25 in a ping-pong loop. On leave the loop is stopped and
    /// the item is reset to its stored scale, undoing any partial bounce.
    /// </summary>
    public void ItemOnHover(bool b)
    {
        if (b)
        {
            iTween.ScaleBy(SelectedItem.gameObject, BounceItemHashtable);
        }
        else
        {
            iTween.Stop(SelectedItem.gameObject);
            SelectedItem.transform.localScale = SelectedItem.GetScale();
        }
    }
    public void ItemOnClick()
    {
        TriggerItem();
    }

    // transforms & animations
    void CreateHashtables()
    {
        // iTween.ScaleFrom treats "scale" as the start value, so this table grows an object from
        // zero up to its current scale in 0.25 s.
        ScaleFromZeroHashtable = new Hashtable();
        ScaleFromZeroHashtable.Add("scale", Vector3.zero);
        ScaleFromZeroHashtable.Add("time", 0.25f);
        ScaleFromZeroHashtable.Add("easetype", iTween.EaseType.easeOutBack);
        ScaleFromZeroHashtable.Add("looptype", iTween.LoopType.none);

        // Used with iTween.ScaleTo, this shrinks an object from its current scale to zero in 0.25
        // s.
        ScaleToZeroHashtable = new Hashtable();
        ScaleToZeroHashtable.Add("scale", Vector3.zero);
        ScaleToZeroHashtable.Add("time", 0.25f);
        ScaleToZeroHashtable.Add("easetype", iTween.EaseType.easeInBack);
        ScaleToZeroHashtable.Add("looptype", iTween.LoopType.none);

        BounceItemHashtable = new Hashtable();
        // Multiplies the current scale by 1.25 and back repeatedly. For example, a stored item
        // scale of 0.8 swings between 0.8 and 1.0.
        BounceItemHashtable.Add("amount", new Vector3(1.25f, 1.25f, 1.25f));
        BounceItemHashtable.Add("time", 0.25f);
        BounceItemHashtable.Add("easetype", iTween.EaseType.easeInOutBounce);
        BounceItemHashtable.Add("looptype", iTween.LoopType.pingPong);
    }
    void StoreBounds()
    {
        // With the default 100 borders this gives x from -860 to 860 and y from -440 to 440.
        MinY = -540.0f + Border_Bottom;
        MaxY = 540.0f - Border_Top;
        MinX = -960.0f + Border_Left;
        MaxX = 960.0f - Border_Right;
    }
    void GetTransformsAll()
    {
        Base_Scale = Base.transform.localScale;
        Center_Scale = Center.transform.localScale;
        Inventory_Scale = Inventory.transform.localScale;
        Examine_Scale = Examine.transform.localScale;
        Use_Scale = Use.transform.localScale;
        Take_Scale = Take.transform.localScale;
        Speak_Scale = Speak.transform.localScale;

        ExamineBG1_Scale = ExamineBG1.transform.localScale;
        ExamineBG2_Scale = ExamineBG2.transform.localScale;

        SpeakBG1_Scale = SpeakBG1.transform.localScale;
        SpeakBG2_Scale = SpeakBG2.transform.localScale;

        UseBG1_Scale = UseBG1.transform.localScale;
        UseBG2_Scale = UseBG2.transform.localScale;

        TakeBG1_Scale = TakeBG1.transform.localScale;
        TakeBG2_Scale = TakeBG2.transform.localScale;

        UpArrow_Scale = UpArrow.transform.localScale;
        DownArrow_Scale = DownArrow.transform.localScale;
        LeftArrow_Scale = LeftArrow.transform.localScale;
        RightArrow_Scale = RightArrow.transform.localScale;

        bTransformsStored = true;
    }

    // open functions
    public void Click()
    {
        // Plays at half volume, and does nothing before SceneSetupEnd has found the effect.
        if (ClickSound != null)
        {
            AudioManager.GetInstance().PlayEffect(ClickSound, 0.5f);
        }
    }
    /// <summary>
    /// Pos is in the 1920 by 1080 layout space that CalculatePosition converts. bFromInv suppresses
    /// the RadialMenuOpens broadcast and routes the eventual action through the inventory screen.
    /// </summary>
    public void Open(Hotspot H, InventoryScreenItem I, bool bFromInv, HotspotAction EA, HotspotAction UA, HotspotAction SA, HotspotAction TA, HotspotAction IA, Vector2 Pos)
    {
        Click();

        bOpen = true;
        CurrentHotspot = H;
        CurrentItem = I;
        FromInventoryPanel = bFromInv;
        bFinishedOpening = false;
        // Restarting the counter makes the trigger methods wait two more Update calls, so the
        // click that opened the menu cannot also press a button.
        OpenFrames = 0;
        Vector3 NewPos = CalculatePosition(Pos);

        ExamineAction = EA;
        UseAction = UA;
        SpeakAction = SA;
        TakeAction = TA;
        ItemAction = IA;

        // Only an ItemHotspotAction changes SelectedItem. Any other non-null ItemAction keeps the
        // previously selected item.
        ItemHotspotAction ItemAction1 = ItemAction as ItemHotspotAction;
        if (ItemAction1 != null)
        {
            if (SelectedItem != null)
            {
                NGUITools.SetActiveSelf(SelectedItem.gameObject, false);
            }

            // On a miss TryGetValue sets SelectedItem to null, and the error log is the only other
            // effect.
            if (!ItemMap.TryGetValue(ItemAction1.Item, out SelectedItem))
            {
                Debug.LogError("Cannot Find Item:" + ItemAction1.Item);
            }
        }

        Panel.gameObject.transform.localPosition = NewPos;
        NGUITools.SetActive(Panel.gameObject, true);
        // HideAll zeroes every sprite first, so PopIn's scale-from-zero tweens start from a blank
        // menu.
        HideAll();
        PopIn();

        if (!bFromInv)
        {
            Messenger<bool>.Broadcast(MessengerMessageType.RadialMenuOpens, true);

        }
    }
    /// <summary>
    /// Starts the reverse cascade: buttons shrink now, arrows at 0.125 s, base, centre and item at
    /// 0.25 s, and the hide happens through CloseNow about 0.25 s after that.
    /// </summary>
    void PopOut()
    {
        if (ExamineAction != null)
        {
            iTween.ScaleTo(Examine.gameObject, ScaleToZeroHashtable);
        }

        if (SpeakAction != null)
        {
            iTween.ScaleTo(Speak.gameObject, ScaleToZeroHashtable);
        }

        if (TakeAction != null)
        {
            iTween.ScaleTo(Take.gameObject, ScaleToZeroHashtable);
        }

        if (UseAction != null)
        {
            iTween.ScaleTo(Use.gameObject, ScaleToZeroHashtable);
        }

        StartCoroutine(ButtonsDone(0.125f));
        StartCoroutine(ArrowsOutDone(0.25f));
    }

    /// <summary>
    /// Shrinks only the arrows whose action is still set. If Cancel has already cleared the
    /// actions, none of them animate.
    /// </summary>
    IEnumerator ButtonsDone(float F)
    {
        yield return new WaitForSeconds(F);

        if (UseAction != null)
        {
            LeftArrowOut = AnimateScale.Do(LeftArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, LeftArrow_Scale, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (TakeAction != null)
        {
            RightArrowOut = AnimateScale.Do(RightArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, RightArrow_Scale, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (ExamineAction != null)
        {
            UpArrowOut = AnimateScale.Do(UpArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, UpArrow_Scale, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (SpeakAction != null)
        {
            DownArrowOut = AnimateScale.Do(DownArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, DownArrow_Scale, Vector3.zero, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
    }

    /// <summary>
    /// ItemAction is read after the delay, so a Cancel issued in the meantime leaves the item and
    /// inventory sprites unscaled.
    /// </summary>
    IEnumerator ArrowsOutDone(float F)
    {
        yield return new WaitForSeconds(F);

        iTween.ScaleTo(Base.gameObject, ScaleToZeroHashtable);
        iTween.ScaleTo(Center.gameObject, ScaleToZeroHashtable);
        if (ItemAction != null)
        {
            iTween.ScaleTo(SelectedItem.gameObject, ScaleToZeroHashtable);
            iTween.ScaleTo(Inventory.gameObject, ScaleToZeroHashtable);
        }

        // Waits for the 0.25 s shrink to finish before hiding the panel.
        yield return new WaitForSeconds(0.25f);

        StartCoroutine(CloseNow());
    }
    /// <summary>
    /// Halts every close-out tween and all coroutines on this component, including a pending
    /// ButtonsDone, ArrowsOutDone or CloseNow. It also stops any scale-in animations that are still
    /// running.
    /// </summary>
    void StopAllClosing()
    {
        iTween.Stop(Base.gameObject);
        iTween.Stop(Center.gameObject);
        if (ItemAction != null)
        {
            if (Inventory != null)
            {
                iTween.Stop(Inventory.gameObject);
            }

            if (SelectedItem != null)
            {
                iTween.Stop(SelectedItem.gameObject);
            }
        }

        iTween.Stop(Examine.gameObject);
        iTween.Stop(Use.gameObject);
        iTween.Stop(Speak.gameObject);
        iTween.Stop(Take.gameObject);
        
        // This stops every coroutine started by this component, not only the closing ones.
        StopAllCoroutines();


        if (UpArrowIn != null && UpArrowIn.running)
        {
            UpArrowIn.Stop();
        }
        if (DownArrowIn != null && DownArrowIn.running)
        {
            DownArrowIn.Stop();
        }
        if (LeftArrowIn != null && LeftArrowIn.running)
        {
            LeftArrowIn.Stop();
        }
        if (RightArrowIn != null && RightArrowIn.running)
        {
            RightArrowIn.Stop();
        }
        if (SpeakIn != null && SpeakIn.running)
        {
            SpeakIn.Stop();
        }
        if (ExamineIn != null && ExamineIn.running)
        {
            ExamineIn.Stop();
        }
        if (UseIn != null && UseIn.running)
        {
            UseIn.Stop();
        }
        if (TakeIn != null && TakeIn.running)
        {
            TakeIn.Stop();
        }

        
    }
    /// <summary>
    /// Stops the base tween, then whichever centre part PopIn animated (the item pair or the plain
    /// centre), every coroutine and any arrow or button scale-in that is still running.
    /// </summary>
    void StopAllOpening()
    {
        iTween.Stop(Base.gameObject);
        if (ItemAction != null)
        {
            if (Inventory != null)
            {
                iTween.Stop(Inventory.gameObject);
            }

            if (SelectedItem != null)
            {
                iTween.Stop(SelectedItem.gameObject);
            }
        }
        else
        {
            iTween.Stop(Center.gameObject);
        }
        StopAllCoroutines();

        if (UpArrowIn != null && UpArrowIn.running)
        {
            UpArrowIn.Stop();
        }
        if (DownArrowIn != null && DownArrowIn.running)
        {
            DownArrowIn.Stop();
        }
        if (LeftArrowIn != null && LeftArrowIn.running)
        {
            LeftArrowIn.Stop();
        }
        if (RightArrowIn != null && RightArrowIn.running)
        {
            RightArrowIn.Stop();
        }
        if (SpeakIn != null && SpeakIn.running)
        {
            SpeakIn.Stop();
        }
        if (ExamineIn != null && ExamineIn.running)
        {
            ExamineIn.Stop();
        }
        if (UseIn != null && UseIn.running)
        {
            UseIn.Stop();
        }
        if (TakeIn != null && TakeIn.running)
        {
            TakeIn.Stop();
        }
    }
    /// <summary>
    /// Restores the base, and the item slot or plain centre, to their stored scales before tweening
    /// them from zero. The arrows and buttons are zeroed and deactivated here and come back later
    /// through BaseDone and ArrowsDone.
    /// </summary>
    void PopIn()
    {
        Base.transform.localScale = Base_Scale;
        if (ItemAction != null)
        {
            NGUITools.SetActiveSelf(Inventory.gameObject, true);
            Inventory.transform.localScale = Inventory_Scale;

            NGUITools.SetActiveSelf(SelectedItem.gameObject, true);
            SelectedItem.transform.localScale = SelectedItem.GetScale();
        }
        else
        {
            NGUITools.SetActiveSelf(Center.gameObject, true);
            Center.transform.localScale = Center_Scale;

            NGUITools.SetActiveSelf(Inventory.gameObject, false);

            if (SelectedItem != null)
            {
                NGUITools.SetActiveSelf(SelectedItem.gameObject, false);
            }
        }

        // ScaleFrom needs the stored scale already set as the end value, which is why the scales
        // are assigned above.
        iTween.ScaleFrom(Base.gameObject, ScaleFromZeroHashtable);

        if (ItemAction != null)
        {
            iTween.ScaleFrom(Inventory.gameObject, ScaleFromZeroHashtable);
            iTween.ScaleFrom(SelectedItem.gameObject, ScaleFromZeroHashtable);
        }
        else
        {
            iTween.ScaleFrom(Center.gameObject, ScaleFromZeroHashtable);
        }

        // Arrows and buttons start at zero so the FromTo animations in BaseDone and ArrowsDone
        // grow them from nothing.
        LeftArrow.transform.localScale = Vector3.zero;
        RightArrow.transform.localScale = Vector3.zero;
        UpArrow.transform.localScale = Vector3.zero;
        DownArrow.transform.localScale = Vector3.zero;

        Examine.transform.localScale = Vector3.zero;
        Speak.transform.localScale = Vector3.zero;
        Take.transform.localScale = Vector3.zero;
        Use.transform.localScale = Vector3.zero;

        NGUITools.SetActive(LeftArrow.gameObject, false);
        NGUITools.SetActive(RightArrow.gameObject, false);
        NGUITools.SetActive(UpArrow.gameObject, false);
        NGUITools.SetActive(DownArrow.gameObject, false);

        NGUITools.SetActive(Examine.gameObject, false);
        NGUITools.SetActive(Speak.gameObject, false);
        NGUITools.SetActive(Take.gameObject, false);
        NGUITools.SetActive(Use.gameObject, false);

        NGUITools.SetActive(ExamineButton.gameObject, false);
        NGUITools.SetActive(SpeakButton.gameObject, false);
        NGUITools.SetActive(TakeButton.gameObject, false);
        NGUITools.SetActive(UseButton.gameObject, false);

        // BaseDone brings the arrows in at 0.125 s and ArrowsDone brings the buttons in at 0.25 s.
        // ArrowsDone then chains FinishOpening for 0.5 s.
        StartCoroutine(BaseDone(0.125f));

        StartCoroutine(ArrowsDone(0.25f));
    }
    
    /// <summary>
    /// Each arrow is activated and then grown over 0.25 s with a back-out curve, and only for the
    /// sides whose action is set: left for use, right for take, up for examine and down for speak.
    /// </summary>
    IEnumerator BaseDone(float F)
    {
        yield return new WaitForSeconds(F);

        if (UseAction != null)
        {
            NGUITools.SetActiveSelf(LeftArrow.gameObject, true);
            LeftArrowIn = AnimateScale.Do(LeftArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, LeftArrow_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (TakeAction != null)
        {
            NGUITools.SetActiveSelf(RightArrow.gameObject, true);
            RightArrowIn = AnimateScale.Do(RightArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, RightArrow_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (ExamineAction != null)
        {
            NGUITools.SetActiveSelf(UpArrow.gameObject, true);
            UpArrowIn = AnimateScale.Do(UpArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, UpArrow_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }
        if (SpeakAction != null)
        {
            NGUITools.SetActiveSelf(DownArrow.gameObject, true);
            DownArrowIn = AnimateScale.Do(DownArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, DownArrow_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }

    }

    /// <summary>
    /// Buttons grow in over 0.25 s, each only if its action is set. Their input stays off until
    /// FinishOpening.
    /// </summary>
    IEnumerator ArrowsDone(float F)
    {
        yield return new WaitForSeconds(F);

        if (ExamineAction != null)
        {
            NGUITools.SetActiveSelf(Examine.gameObject, true);
            ExamineIn = AnimateScale.Do(Examine.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Examine_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }

        if (SpeakAction != null)
        {
            NGUITools.SetActiveSelf(Speak.gameObject, true);
            SpeakIn = AnimateScale.Do(Speak.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Speak_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }

        if (TakeAction != null)
        {
            NGUITools.SetActiveSelf(Take.gameObject, true);
            TakeIn = AnimateScale.Do(Take.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Take_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }

        if (UseAction != null)
        {
            NGUITools.SetActiveSelf(Use.gameObject, true);
            UseIn = AnimateScale.Do(Use.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, Use_Scale, new EZAnimation.Interpolator(EZAnimation.backOut), 0.25f, 0.0f, null, null);
        }

        // Fires after the button animations end, at 0.5 s after Open in total.
        StartCoroutine(FinishOpening(0.25f));
    }

    /// <summary>
    /// Shows and enables the interactive buttons for the present actions, then the item button when
    /// an item action exists.
    /// </summary>
    IEnumerator FinishOpening(float F)
    {
        yield return new WaitForSeconds(F);

        if (ExamineAction != null)
        {
            NGUITools.SetActiveSelf(ExamineButton.gameObject, true);
            ExamineButton.Enable();
        }

        if (TakeAction != null)
        {
            NGUITools.SetActiveSelf(TakeButton.gameObject, true);
            TakeButton.Enable();
        }

        if (SpeakAction != null)
        {
            NGUITools.SetActiveSelf(SpeakButton.gameObject, true);
            SpeakButton.Enable();
        }

        if (UseAction != null)
        {
            NGUITools.SetActiveSelf(UseButton.gameObject, true);
            UseButton.Enable();
        }

        if (ItemAction != null)
        {
            ItemButton.Enable();
        }

        // A pointer that was already over the item while it was disabled gets no new hover event,
        // so the bounce is started here.
        if (ItemAction != null && ItemButton.IsOver())
        {
            ItemOnHover(true);
        }
        
        // Snaps arrows and backgrounds to their captured scales once the tweens end, whatever
        // value the curves left behind.
        SetTransforms();
        bFinishedOpening = true;
    }
    /// <summary>
    /// Restores the eight background sprites and the four arrows to the scales captured in
    /// GetTransformsAll.
    /// </summary>
    void SetTransforms()
    {
        ExamineBG1.transform.localScale = ExamineBG1_Scale;
        ExamineBG2.transform.localScale = ExamineBG2_Scale;

        SpeakBG1.transform.localScale = SpeakBG1_Scale;
        SpeakBG2.transform.localScale = SpeakBG2_Scale;

        UseBG1.transform.localScale = UseBG1_Scale;
        UseBG2.transform.localScale = UseBG2_Scale;

        TakeBG1.transform.localScale = TakeBG1_Scale;
        TakeBG2.transform.localScale = TakeBG2_Scale;

        UpArrow.transform.localScale = UpArrow_Scale;
        DownArrow.transform.localScale = DownArrow_Scale;
        LeftArrow.transform.localScale = LeftArrow_Scale;
        RightArrow.transform.localScale = RightArrow_Scale;
    }
    /// <summary>
    /// Zeroes the main sprites and arrows and deactivates all eight background sprites. It leaves
    /// the interactive buttons to PopIn.
    /// </summary>
    void HideAll()
    {
        // Zeroing before the scales are stored would make GetTransformsAll record zeros as the
        // target sizes.
        if (bTransformsStored)
        {
            Base.transform.localScale = Vector3.zero;
            Center.transform.localScale = Vector3.zero;
            Inventory.transform.localScale = Vector3.zero;
            Examine.transform.localScale = Vector3.zero;
            Speak.transform.localScale = Vector3.zero;
            Take.transform.localScale = Vector3.zero;
            Use.transform.localScale = Vector3.zero;

            UpArrow.transform.localScale = Vector3.zero;
            DownArrow.transform.localScale = Vector3.zero;
            LeftArrow.transform.localScale = Vector3.zero;
            RightArrow.transform.localScale = Vector3.zero;
        }

        NGUITools.SetActive(ExamineBG1.gameObject, false);
        NGUITools.SetActive(ExamineBG2.gameObject, false);
        NGUITools.SetActive(SpeakBG1.gameObject, false);
        NGUITools.SetActive(SpeakBG2.gameObject, false);
        NGUITools.SetActive(UseBG1.gameObject, false);
        NGUITools.SetActive(UseBG2.gameObject, false);
        NGUITools.SetActive(TakeBG1.gameObject, false);
        NGUITools.SetActive(TakeBG2.gameObject, false);
    }
    /// <summary>
    /// OpenFrames reaches 2 on the second Update after Open and stays there until the next Open.
    /// </summary>
    void Update()
    {
        if (bOpen)
        {
            // wait two frames after opening before allowing clicks
            if (OpenFrames < 2)
            {
                OpenFrames++;
            }
        }
    }

    /// <summary>
    /// Clears the actions right after Close starts, so the delayed close-out steps skip the arrows
    /// and item. CloseNow then broadcasts a plain close message and triggers nothing.
    /// </summary>
    public void Cancel()
    {
        Close();
        ClearActions(); 
    }

    /// <summary>
    /// Hides the panel with no animation and drops all actions, so no ClosingAction ever runs. The
    /// RadialMenuClosesInstantly message is broadcast even if the menu was already hidden.
    /// </summary>
    protected void CloseInstantly()
    {
        bOpen = false;
        DisableButtons();
        Messenger<bool>.Broadcast(MessengerMessageType.RadialMenuClosesInstantly, true);
        NGUITools.SetActive(Panel.gameObject, false);
        ClearActions();
    }
    /// <summary>
    /// Clears bOpen at once, so OnNullClick ignores further clicks and OnPauseGame treats the menu
    /// as closing. The actions stay set until CloseNow finishes.
    /// </summary>
    protected void Close()
    {
        bOpen = false;
        DisableButtons();
        PopOut();
    }
    /// <summary>
    /// Runs about 0.5 s after Close, when the close-out cascade has ended.
    /// </summary>
    IEnumerator CloseNow()
    {
        // Yielding once delays the hide by one frame.
        yield return 1;

        // A close message is broadcast only when no action was chosen. A chosen action is left to
        // do its own follow-up.
        if (ClosingAction == null)
        {
            if (!FromInventoryPanel)
            {
                Messenger<bool>.Broadcast(MessengerMessageType.RadialMenuCloses, true);
            }
            else
            {
                Messenger<bool>.Broadcast(MessengerMessageType.RadialMenuClosesFromInventoryPanel, true);
            }
            
        }

        // The panel is hidden before the action runs, so whatever the action opens does not share
        // the screen with the menu.
        NGUITools.SetActive(Panel.gameObject, false);
        if (!FromInventoryPanel)
        {
            if (ClosingAction != null)
            {
                ClosingAction.Trigger();
            }
        }
        else
        {
            if (ClosingAction != null)
            {
                // On the inventory path the chosen action is passed to the inventory screen's
                // Close instead of being triggered here.
                InventoryScreenPanel.GetInstance().Close(ClosingAction);
            }
        }

        ClearActions();
    }

    /// <summary>
    /// Also clears ClosingAction, so it runs at most once per open.
    /// </summary>
    void ClearActions()
    {
        ExamineAction = null;
        UseAction = null;
        TakeAction = null;
        SpeakAction = null;
        ItemAction = null;
        ClosingAction = null;
    }
    /// <summary>
    /// Shifts Pos by (960, 540) and clamps it to the stored bounds. For example, with the default
    /// borders, (100, 1000) becomes (-860, 460), and y is then clamped to 440.
    /// </summary>
    Vector3 CalculatePosition(Vector2 Pos) 
    {
        Vector3 V = new Vector3(Pos.x - 960, Pos.y - 540, 0);
        V.x = Mathf.Max(Mathf.Min(V.x, MaxX), MinX);
        V.y = Mathf.Max(Mathf.Min(V.y, MaxY), MinY);

        return V;
    }

    public void HoverExamine(bool bOver)
    {
    }
    public void HoverTake(bool bOver)
    {
    }
    public void HoverUse(bool bOver)
    {
    }
    public void HoverSpeak(bool bOver)
    {
    }
    /// <summary>
    /// Fires only when an item slot exists and the open guard has passed. The log uses the item's
    /// name and the hotspot's display name, so CurrentHotspot must be set.
    /// </summary>
    public void TriggerItem()
    {
        Click();

        // The OpenFrames check ignores clicks in the first two Update calls after Open.
        if (OpenFrames > 1 && ItemAction != null)
        {
            DisableButtons();
            ClosingAction = ItemAction;

            ItemHotspotAction H = ItemAction as ItemHotspotAction;
            // The cast result is dereferenced directly, so ItemAction must be an ItemHotspotAction
            // at this point.
            SaveGameManager.GetInstance().GetCurrentData().LogItemOnHotspot(H.Item.ToString(), CurrentHotspot.DisplayName);
            Close();
        }
    }
    /// <summary>
    /// Logs against the inventory item when opened from the inventory panel and against the hotspot
    /// otherwise, then closes so that CloseNow runs the examine action.
    /// </summary>
    public void TriggerExamine()
    {
        Click();

        if (OpenFrames > 1)
        {
            DisableButtons();
            ClosingAction = ExamineAction;
            // CurrentItem is read on the inventory path and CurrentHotspot on the scene path, so
            // only the one matching the open mode needs to be set.
            if (FromInventoryPanel)
            {
                SaveGameManager.GetInstance().GetCurrentData().LogExamineItem(CurrentItem.Item.ToString());
            }
            else
            {
                SaveGameManager.GetInstance().GetCurrentData().LogExamine(CurrentHotspot.DisplayName);
            }
            Close();
        }
    }
    /// <summary>
    /// Follows the same pattern as TriggerExamine: after the open guard it disables input, records
    /// UseAction and logs by item or by hotspot depending on the open mode.
    /// </summary>
    public void TriggerUse()
    {
        Click();

        if (OpenFrames > 1)
        {
            DisableButtons();
            ClosingAction = UseAction;

            if (FromInventoryPanel)
            {
                SaveGameManager.GetInstance().GetCurrentData().LogUseItem(CurrentItem.Item.ToString());
            }
            else
            {

                SaveGameManager.GetInstance().GetCurrentData().LogUse(CurrentHotspot.DisplayName);
            }
            Close();
        }
    }
    /// <summary>
    /// Follows the same pattern for speaking, with SpeakAction as the action CloseNow will run.
    /// </summary>
    public void TriggerSpeak()
    {
        Click();

        if (OpenFrames > 1)
        {
            DisableButtons();
            ClosingAction = SpeakAction;
            if (FromInventoryPanel)
            {
                SaveGameManager.GetInstance().GetCurrentData().LogSpeakItem(CurrentItem.Item.ToString());
            }
            else
            {

                SaveGameManager.GetInstance().GetCurrentData().LogSpeak(CurrentHotspot.DisplayName);
            }
            Close();
        }
    }
    /// <summary>
    /// Disables the buttons before checking the open guard, and always logs against CurrentHotspot
    /// regardless of FromInventoryPanel.
    /// </summary>
    public void TriggerTake()
    {
        Click();

        DisableButtons();
        if (OpenFrames > 1)
        {
            ClosingAction = TakeAction;
            SaveGameManager.GetInstance().GetCurrentData().LogTake(CurrentHotspot.DisplayName);
            Close();
        }
    }
    /// <summary>
    /// Disables all five buttons, whether or not their actions are set, so no second trigger can
    /// run during a close-out.
    /// </summary>
    protected void DisableButtons()
    {
        ExamineButton.Disable();
        TakeButton.Disable();
        UseButton.Disable();
        SpeakButton.Disable();
        ItemButton.Disable();
    }
}
