/*
 * Drives a single conversation box: each open call measures the line's wrapped text, tweens the
 * sliced box from its previous size to the new one, hides the label, and chains a
 * FinishOpeningDialogue coroutine that places and fills the label once OpeningAnimationLength has
 * passed. BoxSize and OldBoxSize persist across calls, so each box morphs from the last one until
 * Close resets them. State gates the portrait fade in Update and only becomes Open through the
 * Open coroutines started by OpenByNodeType or OpenByEvent. Closing is deferred:
 * CloseAutomatically arms ClosePending and runs the caller's callback, and Close then waits half a
 * second and hides the panel only if no open call cleared the flag in between.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// - changed: 
///     - OpenDialogue, using to clear left-over text from previous dialogue
///     - CloseAutomatically, using to force delay before starting next talker 
///     - CheckSubtitlesSetting, using to apply subtitles toggle setting to current dialogue
/// </summary> 

public class ConversationPanel : MonoBehaviour {
      /// <summary>
      /// Assigned by Awake; GetInstance searches the scene for a panel only outside play mode.
      /// </summary>
      private static ConversationPanel Instance;
      /// <summary>
      /// Seconds for the box grow tween, and also the delay before the finishing coroutines reveal
      /// the text or menu items, so the label appears just as the box reaches full size.
      /// </summary>
      public const float OpeningAnimationLength = 0.25f;
    
      /// <summary>
      /// Runs Closed, then Opening (set by the open methods), then Open (set by the Open
      /// coroutines), then Closing and back to Closed inside Close; only Open lets Update drive the
      /// portrait alpha.
      /// </summary>
      protected enum PanelState { 
                                  Closed, 
                                  Opening, 
                                  Open, 
                                  Closing,
          };
      
      /// <summary>
      /// Root panel, switched on by every open method and off by Close and CloseInstantly.
      /// </summary>
      public UIPanel            MyPanel;
      
      public UISlicedSprite     DialogueBox; // the main UISlicedSprite used as the Dialogue box
      public UILabel            DialogueLabel; // the main Dialogue Label inside the box
      public UILabel            DialogueMenuLabel; // the dialogue menu text 
      public UIPanel            Background; // the main background behind the Dialogue Box

      /// <summary>
      /// Held in scaled label units; the box scale is always this plus a fixed 120 by 80, so a zero
      /// size gives the collapsed base box.
      /// </summary>
      protected Vector2         BoxSize = Vector2.zero; // this is the correct height and width of the Dialogue box text (plus a small border)
      protected Vector2         OldBoxSize = Vector2.zero; // this is the previous size of the box
      /// <summary>
      /// Clones of DialogueMenuLabel made by OpenMenu, one per valid item, and destroyed by
      /// HideMenuLabels; null whenever no menu is spawned.
      /// </summary>
      protected UILabel[]       MenuLabels; // the spawned menu item labels

      /// <summary>
      /// Shown or hidden through the global shader float _PortraitAlpha rather than the widget
      /// colour; its material is copied in Awake.
      /// </summary>
      public UITexture          DynamicPortrait;
      public Texture            Transparent;

      /// <summary>
      /// Seconds for both the fade-in and the fade-out in Update; 0.1 s into a fade-in the alpha is
      /// 0.1 / 0.25 = 0.4.
      /// </summary>
      protected float           PortraitFadeDuration = 0.25f;

      // a few bools to say what the current state is
      protected PanelState      State = PanelState.Closed;
      /// <summary>
      /// Checked by the public CloseAutomatically before it starts the closing coroutine.
      /// </summary>
      protected bool            bClosing = false;

      // Avoids color input if cutscene has no pic for this character - and destroys prev character image
      protected bool            bPortraitShowing = false;
      /// <summary>
      /// Seconds since SetPortrait, driving the fade-in.
      /// </summary>
      protected float           PortraitTime = 0;
      protected bool            bPortraitFadingOut;
      /// <summary>
      /// Seconds since FadePortraitOut, driving the fade-out while bPortraitFadingOut is set.
      /// </summary>
      protected float           PortraitOutTime;

      // Defers closing of the dialog box so that the next talker in the convo can cancel the close if it's the same talker
      protected bool            ClosePending;

      // Subtitles
      protected bool            ShowSubtitles;
      
    /// <summary>
    /// Returns the shared panel, locating and initialising it by hand when called from the editor.
    /// </summary>
    public static ConversationPanel GetInstance ()
    {
          // In play mode this returns whatever the last Awake stored, which is null if no panel
          // has woken yet; outside play mode it finds the scene's panel and runs Awake and Start
          // itself so the material copy and hidden state are set up.
          if (Instance == null && !Application.isPlaying)
          {
              Instance = FindObjectOfType(typeof(ConversationPanel)) as ConversationPanel;
              if (Instance != null)
              {
                  Instance.Awake();
                  Instance.Start();
              }
          }

          return Instance;
    }
 

      void Awake ()
      {
          // The most recent panel to wake becomes the shared instance.
          Instance = this;

        // instantiate a new material
        // assign it to the object
        // set our dynamic texture to show nothing
        // done this way to avoid sharing materials and garbage cleanup
        DynamicPortrait.material = Instantiate(DynamicPortrait.material) as Material;
        DynamicPortrait.mainTexture = Transparent;

        // Only logged; Start and every open method still dereference MyPanel.
        if (MyPanel == null)
            Debug.Log("MyPanel is Null!");

      }

      void Start()
      {
        // Panel and background stay hidden until an open method reactivates them.
        NGUITools.SetActive(MyPanel.gameObject, false);
        NGUITools.SetActive(Background.gameObject, false);
        StartCoroutine(CheckSubtitlesSetting());
      }

      /// <summary>
      /// Caches the subtitle setting for the cutscene path, one frame after Start.
      /// </summary>
      IEnumerator CheckSubtitlesSetting()
      {
        // Have to wait a frame because ProfileManager calls Awake in CycleMenuController
        yield return 1;
        // OpenDialogue(DialogueCutsceneEvent) and its finishing coroutine rely on this cached
        // value, while the node overloads re-read the setting on every open.
        ShowSubtitles = ProfileManager.GetInstance().GetShowSubtitles();
      }

      /// <summary>
      /// Opens the dialogue box, dependent on the type of ConversationNode we're
      /// currently processing.
      /// </summary>
      /// <param name="N">The ConversationNode being operated upon.</param>
      /// <param name="Begin">The function that will be executed upon getting to that
      /// base node as part of a conversation.</param>
      public void OpenByNodeType(ConversationNode N, PublicConstants.SimpleCallback Begin)
      {
        // Nodes that cannot finish at once go through the Open coroutine, which runs Begin and
        // then marks the panel Open; instant nodes only run Begin, leaving State as it was, so
        // Update will not fade a portrait for them.
        if (!N.CanFinishInstantly())
        {
              StartCoroutine(Open(N, true, Begin));
        }
        // but if it's a node that promptly finishes, tell it to do its work
        else
        {
            Begin();
        }
    }

    /// <summary>
    /// Opens the dialogue from the cutscene, replacing normal dialogue box 
    /// positions and text from converation nodes. 
    /// </summary>
    /// <param name="E">The Cutscene.</param>
    /// <param name="Begin">The opening delegate, tho probably blank and void.</param>
      public void OpenByEvent (DialogueCutsceneEvent E, PublicConstants.SimpleCallback Begin)
      {
        // Same route as the node path, without the instant-finish check.
        StartCoroutine(Open(E, true, Begin));
      }

      void SetLeft()
      {
          // Anchors the portrait by its bottom-left corner at local x = -960 and shows the texture
          // unmirrored.
          DynamicPortrait.pivot = UIWidget.Pivot.BottomLeft;
          Vector3 pos = DynamicPortrait.transform.localPosition;
          pos.x = -960f;
          DynamicPortrait.transform.localPosition = pos;
          DynamicPortrait.uvRect = new Rect(0, 0, 1, 1);
      }

      void SetRight()
      {
          DynamicPortrait.pivot = UIWidget.Pivot.BottomRight;
          Vector3 pos = DynamicPortrait.transform.localPosition;
          pos.x = 960f;
          DynamicPortrait.transform.localPosition = pos;
          // A UV rect starting at u = 1 with width -1 mirrors the texture horizontally, so the
          // portrait faces the other way when anchored on the right.
          DynamicPortrait.uvRect = new Rect(1, 0, -1, 1);
      }

    public void SetPortrait (PublicConstants.Character Char, Character C)
    {
        // Uses head camera 0.
        SetPortrait(Char, C, 0);
    }

    public void SetPortrait (PublicConstants.Character Char, Character C, int HeadCam)
    {
      // When talking heads are flagged incompatible nothing is shown and the portrait flags keep
      // their previous values.
      if (!TalkingHeadsManager.GetInstance().Incompatible)
      {
          // Restarts the fade-in: Update raises the alpha from PortraitTime 0 once State is Open.
          bPortraitShowing = true;
          PortraitTime     = 0;
          bPortraitFadingOut = false;
          Log.Message("SetPortrait " + Char, DebugLogType.Cutscenes);
          // All three branches fetch the same dynamic texture for Char and HeadCam and anchor it
          // on the left.
          if (DynamicPortrait.material == null)
          {
              DynamicPortrait.mainTexture = TalkingHeadsManager.GetInstance().GetDynamicTexture(Char, HeadCam);
              SetLeft();
          }
          else if (DynamicPortrait.material.shader.name == "Unlit/Texture")
          {
             DynamicPortrait.mainTexture = TalkingHeadsManager.GetInstance().GetDynamicTexture(Char, HeadCam);
             SetLeft();
          }
          else
          {
              DynamicPortrait.mainTexture = TalkingHeadsManager.GetInstance().GetDynamicTexture(Char, HeadCam);
              SetLeft();
          }
          // Alpha starts at 0 so the new head does not appear before the fade-in ramps it up.
          Shader.SetGlobalFloat( "_PortraitAlpha", 0);
          C.SetLayer(LayerMask.NameToLayer("Characters"));
          NGUITools.SetActiveSelf(DynamicPortrait.gameObject, true);

          TalkingHeads.ForceUpdateCamera(Char);
      }
      else
      {
          Log.Message("TALKING HEADS OFF", DebugLogType.Cutscenes);
      }
    }

    public void FadePortraitOut()
    {
        // Update then ramps the alpha from 1 to 0 over PortraitFadeDuration, but only while State
        // is Open and a portrait is showing.
        PortraitOutTime = 0;
        bPortraitFadingOut = true;
    }
    
    /// <summary>
    /// Temp function to hide menu labels, pending object pooling.
    /// </summary>
    /// <param name="b">a bool stating whether or not to hide the template label.</param>
    void HideMenuLabels(bool b)
    {
        // Dialogue openers pass true; OpenMenu passes false and hides the template itself after
        // spawning its clones.
        if (b)
            NGUITools.SetActiveSelf(DialogueMenuLabel.gameObject, false);

        if (MenuLabels != null)
        {
            // Every spawned clone is destroyed; Unity removes them at the end of the frame, not
            // immediately.
            foreach (UILabel l in MenuLabels)
            {
                GameObject.Destroy(l.gameObject);
            }
            // Null marks that no menu is spawned, so the next call skips the loop.
            MenuLabels = null;
        }
    }

    /// <summary>
    /// Controls the main Dialogue Box. 
    /// Modifies the scaling for the correct animation frames, and then finishes the box open animation
    /// at the right time. Each animation should have some type of plugback, to call this.
    /// </summary>
    /// <param name="DT">The amount of time the current animation has been playing.</param>
    public void SetDialogueBoxTime(DialogueCutsceneEvent E, float DT)
    {
          // Drives the grow by hand with the same back-out curve AnimateScale uses: backOut(DT, 0,
          // delta, 0.25) is the offset from the old size, so at DT 0 the box is at its old scale
          // and near 0.25 it approaches the new one.
          if (DT < OpeningAnimationLength)
          {
              // Width and height are eased separately, each by the difference between the new and
              // old size.
              float tempx = EZAnimation.backOut(DT, 0, BoxSize.x - OldBoxSize.x, OpeningAnimationLength);
              float tempy = EZAnimation.backOut(DT, 0, BoxSize.y - OldBoxSize.y, OpeningAnimationLength);

            // Critical - set to small dims and then animate up
              this.DialogueBox.gameObject.transform.localScale = new Vector3( 120 + OldBoxSize.x + tempx, 80 + OldBoxSize.y + tempy, 1);

          }
          else
          {
              // Once the animation time has passed, the box snaps to its final scale of 120 +
              // BoxSize.x by 80 + BoxSize.y.
              this.DialogueBox.gameObject.transform.localScale = new Vector3( 120 + BoxSize.x, 80 + BoxSize.y, 1);
              // Calls the non-coroutine overload, so the label is placed and filled during this
              // same call.
              FinishOpeningDialogue(E);
          } 
      }
    
    /// <summary>
    /// Determines if the current state is cutscene though it's not crucial so this might go.
    /// </summary>
    /// <returns>True/false for cutscene.</returns>
      public bool ShowingCutsceneEvent()
      {
          // Returns true unconditionally.
          return (true);
      }
    
    /// <summary>
    /// Opens the DialogueBox, based upon the values passed through the ConversationCutsceneEvent class.
    /// Declares a state change for the dialogue box. 
    /// </summary>
    /// <param name="E">The Cutscene.</param>
    public void OpenDialogue (DialogueCutsceneEvent E)
    {
          // Clearing this cancels a close left pending by CloseAutomatically, so Close finds
          // nothing to do after its wait.
          ClosePending = false;

          // Activate everything needed for this dialogue
          NGUITools.SetActive(MyPanel.gameObject, true);
          // Background is activated recursively with SetActive, whereas the box and labels below
          // are toggled with SetActiveSelf.
          NGUITools.SetActive(Background.gameObject, true);

          // bye bye menu items.
          HideMenuLabels(true);

        Log.Message("| ConversationPanel: DialogueBox.OpenDialogue()", DebugLogType.UI);

          ///
          /// Crucial thing : The dialogue box needs to be = window size * lines
          /// So we need to find how many lines the text will span over.
          /// 
          float LineWidth = DialogueLabel.lineWidth/ DialogueLabel.cachedTransform.localScale.x;

          // LineWidth converts the label's wrap width into unscaled font units, because the font
          // measures text before the label's transform scale is applied.
          string Temp = E.GetLabelText();

          // Wrap the text appropriately, as per NGUI's backend.
        string output;
        // Wrapping to that width first means the measured height counts the real number of lines
        // the text will span.
        DialogueLabel.font.WrapText(Temp, out output, LineWidth, /*fontWidth*/20, 50, true, UIFont.SymbolStyle.None); //The NGUI tip has to be updated in more recent versions

        // Now we walk the length.
        Vector2 PrintedSize = DialogueLabel.font.CalculatePrintedSize(output, true, UIFont.SymbolStyle.None);

          Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;
          // The previous target size becomes the tween's start, so consecutive lines morph between
          // box sizes instead of restarting from the base.
          OldBoxSize = BoxSize;

          // Converts back to on-screen units: a printed size of 20 by 3 under a label scale of 30
          // gives BoxSize 600 by 90 and a final box scale of 720 by 170.
          BoxSize.x = PrintedSize.x * LocalScale.x;
          BoxSize.y = PrintedSize.y * LocalScale.y;

          // yep, virgins count.
          State =  PanelState.Opening;

          // Activate the dialogue box, with a short bit of animation
          NGUITools.SetActiveSelf(DialogueBox.gameObject, true);

          // Each box is different, dumbed it down then animate it up to the correct size
          DialogueBox.transform.localScale = new Vector3( 120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

          // A FromTo tween from the old to the new scale over OpeningAnimationLength, using a
          // back-out curve that overshoots slightly before settling.
          AnimateScale.Do(DialogueBox.gameObject,  EZAnimation.ANIM_MODE.FromTo, new Vector3(120+ OldBoxSize.x,
                                                                                            80 + OldBoxSize.y,
                                                                                            1),
                                                                               new Vector3(120 + BoxSize.x, 
                                                                                           80 + BoxSize.y,
                                                                                           1),
                                                                                           new EZAnimation.Interpolator
                                                                                          (EZAnimation.backOut), 
                                                                                          OpeningAnimationLength);
          
          

          // Turn off text and portraits until ready - prevents the appearing / disappearing flash

          NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);
          // Label and portrait stay hidden through the grow; FinishOpeningDialogue turns the label
          // back on, but nothing here turns the portrait on again.
          NGUITools.SetActiveSelf(DynamicPortrait.gameObject, false);

        // send the 'collapsed' box size to ensure a clean box start
        DialogueBox.gameObject.transform.localScale = new Vector3(120 , 80, 1);

          // Outside play mode, as when GetInstance is used from the editor, no coroutine is
          // started and the label stays hidden.
          if (!Application.isPlaying)
            return;
        
          // Chain the rest of the opening coroutines
          StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, E));
      }

    /// <summary>
      /// Opens the DialogueBox, based upon purely a single-node dialogue.
      /// Declares a state change for the dialogue box. 
      /// </summary>
      /// <param name="N">The node of dialogue.</param>
      public void OpenDialogue(InvisibleDialogueNode N)
      {
          // Same measuring and tween as the cutscene overload, but with the subtitle setting
          // re-read and the box colour chosen by it.
          ClosePending = false;
          // Activate everything needed for this dialogue
          NGUITools.SetActive(MyPanel.gameObject, true);
          NGUITools.SetActive(Background.gameObject, true);

          // bye bye menu items.
          HideMenuLabels(true);

          #region If Showing Subtitles
          // Re-read on every open so a toggle in the options applies from the next line on; the
          // finishing coroutine reads this field again after the delay.
          ShowSubtitles = ProfileManager.GetInstance().GetShowSubtitles();
          // With subtitles on, the box is white and tweened; off, it is made fully transparent and
          // set straight to its old size without a tween, while the state change and the chained
          // coroutine stay the same.
          if (ShowSubtitles)
          {
            /// Crucial thing : The dialogue box needs to be = window size * lines
            /// So we need to find how many lines the text will span over.
            ///
            float LineWidth = DialogueLabel.lineWidth / DialogueLabel.cachedTransform.localScale.x;

            string Temp = N.GetLabelText();

            // Wrap the text appropriately, as per NGUI's backend.
            string output;
            DialogueLabel.font.WrapText(Temp, out output, LineWidth, /*fontWidth*/20, 50, true, UIFont.SymbolStyle.None); //The NGUI tip has to be updated in more recent versions

            // Now we walk the length.
            Vector2 PrintedSize = DialogueLabel.font.CalculatePrintedSize(output, true, UIFont.SymbolStyle.None);

            Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;
            OldBoxSize = BoxSize;

            BoxSize.x = PrintedSize.x * LocalScale.x;
            BoxSize.y = PrintedSize.y * LocalScale.y;

            // yep, virgins count.
            State = PanelState.Opening;

            // Activate the dialogue box, with a short bit of animation
            // Also remove the colours if any - they conflict with UIButtonColour 'hover' scripts
            NGUITools.SetActiveSelf(DialogueBox.gameObject, true);
            // Forced back to white because an earlier subtitles-off open may have left it clear.
            DialogueBox.color = Color.white;
            // Each box is different, dumbed it down then animate it up to the correct size
            DialogueBox.transform.localScale = new Vector3(120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

            AnimateScale.Do(DialogueBox.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(120 + OldBoxSize.x,
                                                                                              80 + OldBoxSize.y,
                                                                                              1),
                                                                                 new Vector3(120 + BoxSize.x,
                                                                                             80 + BoxSize.y,
                                                                                             1),
                                                                                             new EZAnimation.Interpolator
                                                                                            (EZAnimation.backOut),
                                                                                            OpeningAnimationLength);

            // Turn off text and portraits until ready - prevents the appearing / disappearing flash
            NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);




            // Chain the rest of the opening coroutines
            StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, N));
          }
          #endregion
          #region If Not Showing Subtitles
          else
          {
            // Crucial thing : The dialogue box needs to be = window size * lines
            // So we need to find how many lines the text will span over.
            //
            float LineWidth = DialogueLabel.lineWidth / DialogueLabel.cachedTransform.localScale.x;

            // Measured even with subtitles off so that BoxSize still places the label and gives
            // the next box its starting size.
            string Temp = N.GetLabelText();

            // Wrap the text appropriately, as per NGUI's backend.
            string output;
            DialogueLabel.font.WrapText(Temp, out output, LineWidth, /*fontWidth*/20, 50, true, UIFont.SymbolStyle.None); //The NGUI tip has to be updated in more recent versions

            // Now we walk the length.
            Vector2 PrintedSize = DialogueLabel.font.CalculatePrintedSize(output, true, UIFont.SymbolStyle.None);

            Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;
            OldBoxSize = BoxSize;

            BoxSize.x = PrintedSize.x * LocalScale.x;
            BoxSize.y = PrintedSize.y * LocalScale.y;

            // yep, virgins count.
            State = PanelState.Opening;

            // Activate the dialogue box, with a short bit of animation
            // Also remove the colours if any - they conflict with UIButtonColour 'hover' scripts
            NGUITools.SetActiveSelf(DialogueBox.gameObject, true);
            // A clear colour hides the box but keeps the whole opening flow intact.
            DialogueBox.color = Color.clear;
            // Each box is different, dumbed it down then animate it up to the correct size
            DialogueBox.transform.localScale = new Vector3(120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

            // Turn off text and portraits until ready - prevents the appearing / disappearing flash
            NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);

            // Chain the rest of the opening coroutines
            StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, N));
          }
          #endregion
    }

      /// <summary>
      /// Opens the dialogue box based upon the DialogueNode.
      /// Declares the change in state, going from closed to opening. 
      /// </summary>
      /// <param name="N">The main ConversationNode for this, of type DialogueNode.</param>
      public void OpenDialogue(DialogueNode N)
      {
        // Same flow as the InvisibleDialogueNode overload, except that text is wrapped and
        // measured with SymbolStyle.Colored and the finishing coroutine leaves the label empty
        // when subtitles are off.
        ClosePending = false;
          // Activate everything needed for this dialogue
          NGUITools.SetActive(MyPanel.gameObject, true);
          NGUITools.SetActive(Background.gameObject, true);

          // bye bye menu items.
          HideMenuLabels(true);

          #region If Showing Subtitles
          ShowSubtitles = ProfileManager.GetInstance().GetShowSubtitles();
          if (ShowSubtitles)
          {
              /// Crucial thing : The dialogue box needs to be = window size * lines
              /// So we need to find how many lines the text will span over.
              ///
              float LineWidth = DialogueLabel.lineWidth / DialogueLabel.cachedTransform.localScale.x;

              string Temp = N.GetLabelText();

              // Wrap the text appropriately, as per NGUI's backend.
              string output;
              // Only the DialogueNode overload wraps and measures with SymbolStyle.Colored; the
              // other openers use None.
              DialogueLabel.font.WrapText(Temp, out output, LineWidth, /*fontWidth*/20, 50, true, UIFont.SymbolStyle.Colored); //The NGUI tip has to be updated in more recent versions

              // Now we walk the length.
              Vector2 PrintedSize = DialogueLabel.font.CalculatePrintedSize(output, true, UIFont.SymbolStyle.Colored);

              Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;
              OldBoxSize = BoxSize;

              BoxSize.x = PrintedSize.x * LocalScale.x;
              BoxSize.y = PrintedSize.y * LocalScale.y;

              // yep, virgins count.
              State = PanelState.Opening;

              // Activate the dialogue box, with a short bit of animation
              // Also remove the colours if any - they conflict with UIButtonColour 'hover' scripts
              NGUITools.SetActiveSelf(DialogueBox.gameObject, true);
              DialogueBox.color = Color.white;
              // Each box is different, dumbed it down then animate it up to the correct size
              DialogueBox.transform.localScale = new Vector3(120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

              AnimateScale.Do(DialogueBox.gameObject, EZAnimation.ANIM_MODE.FromTo, new Vector3(120 + OldBoxSize.x,
                                                                                                80 + OldBoxSize.y,
                                                                                                1),
                                                                                   new Vector3(120 + BoxSize.x, 
                                                                                               80 + BoxSize.y, 
                                                                                               1),
                                                                                   new EZAnimation.Interpolator
                                                                                              (EZAnimation.backOut),
                                                                                              OpeningAnimationLength);
              

              // Turn off text and portraits until ready - prevents the appearing / disappearing flash
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);


              // Chain the rest of the opening coroutines
              StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, N));
          }
          #endregion
          #region If Not Showing Subtitles
          else
          {
              // Crucial thing : The dialogue box needs to be = window size * lines
              // So we need to find how many lines the text will span over.
              //
              float LineWidth = DialogueLabel.lineWidth / DialogueLabel.cachedTransform.localScale.x;

              string Temp = N.GetLabelText();

              // Wrap the text appropriately, as per NGUI's backend.
              string output;
              DialogueLabel.font.WrapText(Temp, out output, LineWidth, /*fontWidth*/20, 50, true, UIFont.SymbolStyle.Colored); //The NGUI tip has to be updated in more recent versions

              // Now we walk the length.
              Vector2 PrintedSize = DialogueLabel.font.CalculatePrintedSize(output, true, UIFont.SymbolStyle.Colored);

              Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;
              // Updated as in the subtitles-on branch, so toggling subtitles mid-conversation does
              // not break the size chain.
              OldBoxSize = BoxSize;

              BoxSize.x = PrintedSize.x * LocalScale.x;
              BoxSize.y = PrintedSize.y * LocalScale.y;

              // yep, virgins count.
              State = PanelState.Opening;

              // Activate the dialogue box, with a short bit of animation
              // Also remove the colours if any - they conflict with UIButtonColour 'hover' scripts
              NGUITools.SetActiveSelf(DialogueBox.gameObject, true);
              DialogueBox.color = Color.clear;
              // Each box is different, dumbed it down then animate it up to the correct size
              DialogueBox.transform.localScale = new Vector3(120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

              // Turn off text and portraits until ready - prevents the appearing / disappearing flash
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);

              // Chain the rest of the opening coroutines
              StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, N));
          }
          #endregion
      }

      /// <summary>
      /// Opens the dialogue box based upon the MenuNode.
      /// Declares the change in state, going from closed to opening. 
      /// </summary>
      /// <param name="N">The main ConversationNode for this, of type MenuNode.</param>
      public void OpenMenu (MenuNode N)
      {
        ClosePending = false;
          // Activate everything needed for this dialogue
          NGUITools.SetActive(MyPanel.gameObject, true);
          NGUITools.SetActive(Background.gameObject, true);
          // Hides the dialogue line so that only the menu items show.
          NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);
          
          // Get rid of any old menu labels
          HideMenuLabels(false);


          // Menu boxes also grow from whatever size the previous box had.
          OldBoxSize = BoxSize;

          // The menu needs to be the height of the biggest page item + some extra. 
          BoxSize.y = 0;
          // Width is the label's lineWidth taken directly, without the scale conversion the
          // dialogue openers apply; height is summed per item below.
          BoxSize.x = DialogueLabel.lineWidth;
          GameObject TempMenuLabel;
          Vector3 Temp;
          


          // We don't spawn this within the method because a flow panel would throw
          // errors.
            ConversationNode[] Menu = N.GetValidItems();

            // One label per valid item; FinishOpeningDialogue(MenuNode) later indexes a fresh
            // GetValidItems result by this array's length, so both calls must return the same
            // items.
            MenuLabels = new UILabel[Menu.Length];
            #region < Spawn Text Menu >

            for (int i = 0; i < Menu.Length; i++)
            {
                // Work out box sizes as we go along
                Vector2 LocalScale = DialogueLabel.cachedTransform.localScale;

                // Every clone copies the template, which must carry a ConversationMenuItem
                // component, since MenuI is used without a null check.
                TempMenuLabel = (GameObject)Instantiate(DialogueMenuLabel.gameObject);

                // Same parent and scale as the template, so the clones line up inside its panel.
                TempMenuLabel.transform.parent = DialogueMenuLabel.transform.parent;
                TempMenuLabel.transform.localScale = DialogueMenuLabel.transform.localScale;

                MenuLabels[i] = TempMenuLabel.GetComponent<UILabel>();

                ConversationMenuItem MenuI = TempMenuLabel.GetComponent<ConversationMenuItem>();
                // Passes the node and this item's index to the clone's ConversationMenuItem.
                MenuI.SetMenuInfo(N, i);

                Temp = DialogueMenuLabel.transform.localPosition;
                // Items stack upward in steps of the label height plus 10: with a label scale y of
                // 30, item 0 sits at the template's y minus 13, item 1 at plus 27 and item 2 at
                // plus 67.
                Temp.y += 27 + ((i - 1) * (LocalScale.y + 10)); // First item is just above 0
                TempMenuLabel.transform.localPosition = Temp;

                // Hide them, they'll appear after the Box opens
                NGUITools.SetActiveSelf(TempMenuLabel, false);

                // Each item adds the same step to the height, so three items at scale 30 give
                // BoxSize.y 120 and a final box height of 200.
                BoxSize.y += LocalScale.y + 10;
            }
          #endregion

          // yep, virgins count, until they vanish.
          State = PanelState.Opening;

          // Activate the dialogue box, with a short bit of animation
          // Also remove the colours if any - they conflict with UIButtonColour 'hover' scripts
          NGUITools.SetActiveSelf(DialogueBox.gameObject, true);
          // Each box is different, dumbed it down then animate it up to the correct size
          DialogueBox.transform.localScale = new Vector3(120 + OldBoxSize.x, 80 + OldBoxSize.y, 1);

          // Same back-out FromTo tween as the dialogue openers, from the old menu or line size to
          // the summed menu size.
          AnimateScale.Do(DialogueBox.gameObject,  EZAnimation.ANIM_MODE.FromTo, new Vector3(120+ OldBoxSize.x,
                                                                                            80 + OldBoxSize.y,
                                                                                            1),
                                                                               new Vector3(120 + BoxSize.x, 
                                                                                           80 + BoxSize.y,
                                                                                           1),
                                                                                           new EZAnimation.Interpolator
                                                                                          (EZAnimation.backOut), 
                                                                                          OpeningAnimationLength);
          // Restores white in case a subtitles-off dialogue left the box clear.
          DialogueBox.color = Color.white;

          // Turn off text and portraits until ready - prevents the appearing / disappearing flash
          NGUITools.SetActiveSelf(DialogueLabel.gameObject, false);
          // The template stays hidden; only its clones are revealed once the box has grown.
          NGUITools.SetActiveSelf(DialogueMenuLabel.gameObject, false);


          // Chain the rest of the opening coroutines
          StartCoroutine(FinishOpeningDialogue(OpeningAnimationLength, N));
      }
      
      /// <summary>
      /// A small method to finalise movement of the DialogueBox into it's correct position, and 
      /// to activate the label.
      /// </summary>
    void FinishOpeningDialogue(DialogueCutsceneEvent E)
    {
          // Move a level with the top of the box
          Vector2 TempVector = DialogueLabel.cachedTransform.localPosition;
          // The label's y is the fixed base -492 raised by the box height: BoxSize.y 90 puts it at
          // -402, level with the top of the grown box.
          TempVector.y = -492 + BoxSize.y;
          DialogueLabel.transform.localPosition = TempVector;

          // Restore the conversation text
          NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);
          // Fills the text whatever the subtitle setting is.
          DialogueLabel.text = E.GetLabelText();
    }

      /// <summary>
      /// Coroutine counterpart chained by OpenDialogue(DialogueCutsceneEvent): after the grow time
      /// it places and shows the label, with the full line if ShowSubtitles is set and an empty
      /// string otherwise.
      /// </summary>
      IEnumerator FinishOpeningDialogue(float fDelay, DialogueCutsceneEvent E)
      {
          yield return new WaitForSeconds(fDelay);

          // Uses the value cached by CheckSubtitlesSetting or by the last node open; this path
          // does not re-read the profile.
          if (ShowSubtitles)
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              string Temp = E.GetLabelText();
              DialogueLabel.text = Temp;
          }
          else
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              // With subtitles off the label is active but blank, so the line is heard without
              // on-screen text.
              DialogueLabel.text = string.Empty;
          }
      }

      /// <summary>
      /// Waits for the grow, then places and shows the label; both branches write the full line, so
      /// for this node type subtitles off changes only the box colour.
      /// </summary>
      IEnumerator FinishOpeningDialogue(float fDelay, InvisibleDialogueNode N)
      {
          yield return new WaitForSeconds(fDelay);

          if (ShowSubtitles)
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              string Temp = N.GetLabelText();
              DialogueLabel.text = Temp;
          }
          else
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              string Temp = N.GetLabelText();
              // Unlike the DialogueNode and cutscene versions, the subtitles-off branch here still
              // writes the text, which then shows over the transparent box.
              DialogueLabel.text = Temp;
          }
      }

      /// <summary>
      /// Finishs off the opening of the DialogueBox by displaying the labels and text fully.
      /// </summary>
      /// <param name="fDelay">Float delay</param>
      /// <param name="N">The DialogueNode.</param>
      /// <returns>Nothing but an IEnumerator.</returns>
      IEnumerator FinishOpeningDialogue(float fDelay, DialogueNode N)
      {
          // Same wait and placement as the other finishing coroutines; ShowSubtitles decides
          // between the full line and an empty label.
          yield return new WaitForSeconds(fDelay);

          if (ShowSubtitles)
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              string Temp = N.GetLabelText();
              DialogueLabel.text = Temp;
          }
          else
          {
              // Move a level with the top of the box
              Vector2 Pos = DialogueLabel.cachedTransform.localPosition;
              Pos.y = -492 + BoxSize.y;
              DialogueLabel.transform.localPosition = Pos;

              // Restore the conversation text
              NGUITools.SetActiveSelf(DialogueLabel.gameObject, true);

              // Label is active but empty, so no caption is shown while subtitles are off.
              DialogueLabel.text = string.Empty;
          }
      }

      /// <summary>
      /// Finishs off the opening of the DialogueBox by displaying the labels and text fully.
      /// </summary>
      /// <param name="fDelay">A pseudo-delay to make it look like it advances to this node.</param>
      /// <param name="N">The MenuNode.</param>
      /// <returns>Nothing but an IEnumerator.</returns>
      IEnumerator FinishOpeningDialogue(float fDelay, MenuNode N)
      {
          // Reveals the spawned menu labels after the grow, captioning each with the matching
          // valid item's Heading.
          yield return new WaitForSeconds(fDelay);

          // Restore the menu.
          ConversationNode[] Items = N.GetValidItems();

          // With no valid items, OpenMenu made an empty array and nothing is revealed.
          for (int i = 0; i < MenuLabels.Length; i++)
          {
              MenuLabels[i].text = Items[i].Heading;
              NGUITools.SetActiveSelf(MenuLabels[i].gameObject, true);
          }
      }

      /// <summary>
      /// General, redundant method to open the dialogue box.
      /// Basically now used to open a ConversationManager with the correct parameters.
      /// </summary>
      /// <param name="E">The base namespace, whether it's a DialogueCutsceneEvent or Node.</param>
      /// <param name="B">A redundant bool.</param>
      /// <param name="Begin">The method that will execute at the opening punctuation.</param>
      /// <returns>Nothing but an IEnumerator.</returns>
      IEnumerator Open(DialogueCutsceneEvent E, bool B, PublicConstants.SimpleCallback Begin)
      {
          // Begin runs before State is written, so even if it calls an open method that sets
          // Opening, the panel ends up Open; StartCoroutine runs all of this before returning, as
          // the body reaches yield break with no earlier yield.
          Begin();
          State = PanelState.Open;
          yield break;
      }

      IEnumerator Open(ConversationNode I, bool B, PublicConstants.SimpleCallback Begin)
      {
          // Node version of the same synchronous sequence.
          Begin();
          State = PanelState.Open;
          yield break;
      }
    
    /// <summary>
    /// makes body texture fade in and out once opened/ closed
    /// </summary>
      void Update ()
      {
          // Fades only while Open with a portrait set; in any other state the global alpha keeps
          // its last value.
          if (State == PanelState.Open && bPortraitShowing)
          {
              if (!bPortraitFadingOut)
              {
                  PortraitTime += Time.deltaTime;
                  if (PortraitTime < PortraitFadeDuration)
                  {
                      // Fade-in is linear: 0.05 s gives 0.2 and 0.2 s gives 0.8, holding at 1
                      // afterwards.
                      Shader.SetGlobalFloat("_PortraitAlpha", PortraitTime / PortraitFadeDuration);
                  }
                  else
                  {
                      Shader.SetGlobalFloat("_PortraitAlpha", 1);
                  }
              }
              else
              {
                  PortraitOutTime += Time.deltaTime;
                  if (PortraitOutTime < PortraitFadeDuration)
                  {
                      // Fade-out mirrors it: 0.15 s in gives 1 - 0.15 / 0.25 = 0.4, holding at 0
                      // afterwards.
                      float alpha = 1 - (PortraitOutTime / PortraitFadeDuration);
                      Shader.SetGlobalFloat("_PortraitAlpha", alpha);
                  }
                  else
                  {
                      Shader.SetGlobalFloat("_PortraitAlpha", 0);
                  }
              }
          }
      }
      
    /// <summary>
    /// Closes of the dialog box quickly.
    /// Used at the end of a cutscene for a fast purge.
    /// </summary>
    public void CloseInstantly()
    {
        // Hides everything at once with no delay; State, BoxSize and any menu labels are left as
        // they are, so the next open still tweens from the old size.
        bPortraitFadingOut = false;
        NGUITools.SetActiveSelf( MyPanel.gameObject, false );
        NGUITools.SetActive( Background.gameObject, false );
    }
    
    /// <summary>
    /// Called by Dialog Node when closing logic begins.
    /// </summary>
    public void CloseAutomatically(PublicConstants.SimpleCallback Finished, float fDelay)
    {
        // Ignored while bClosing is set.
        if (!bClosing)
        {
            StartCoroutine(CloseAutomatically(fDelay, Finished));
        }
    }

    /// <summary>
    /// Closes the panel automatically, executing a success callback and then
    /// running the deferred close.
    /// </summary>
    /// <returns>Nothing but an IEnumerator.</returns>
    IEnumerator CloseAutomatically ( float fLen, PublicConstants.SimpleCallback Finished )
    {
        bClosing = true;
        bClosing = false;
        // Arms the deferred close; any open call made during Finished or within Close's
        // half-second wait clears it and keeps the panel up.
        ClosePending = true;
        if (Finished != null)
        {
            // Runs before the close starts, so anything it opens clears ClosePending before Close
            // checks it.
            Finished();
        }
        // This coroutine finishes only after Close has finished.
        yield return StartCoroutine(Close(true));
    }
    
    /// <summary>
    /// Closes the panel, declaring a state change and resetting the box size dynamica.
    /// </summary>
    /// <param name="B">A redundant bool.</param>
    /// <returns>Nothing but an IEnumerator</returns>
    IEnumerator Close (bool B)
    {
        // Stops any fade-out in progress; the portrait timers are reset further down as well.
        bPortraitFadingOut = false;
        yield return new WaitForSeconds(0.5f); // added to prevent rapid setup and read
        // Nothing happens if an open call cleared the flag during the wait, or if the panel is not
        // Open, as after an instant node that never passed through Open.
        if (ClosePending)
        {
            ClosePending = false;
            if (State == PanelState.Open)
            {
                State = PanelState.Closing;

                    NGUITools.SetActiveSelf( DialogueBox.gameObject, false );
                Log.Message("| ConversationPanel: DialogueBox.Close()", DebugLogType.UI);

                // pre-set dims, then close, then deactivate
                ResetBoxSize();
                // The zero Vector2 becomes a zero Vector3 scale, collapsing the box until the next
                // open sets its base scale again.
                DialogueBox.transform.localScale = BoxSize;
                    NGUITools.SetActiveSelf( MyPanel.gameObject, false );
                    NGUITools.SetActive( Background.gameObject, false );

                    // Portrait flags are reset only when talking heads are supported, matching
                    // SetPortrait, which sets them only then.
                    if (!TalkingHeadsManager.GetInstance().Incompatible)
                    {
                        PortraitTime = 0;
                        PortraitOutTime = 0;
                        bPortraitShowing = false;
                        NGUITools.SetActiveSelf(DynamicPortrait.gameObject, false); // turn it off but don't remove it - it needs to fade
                    }
            
                State = PanelState.Closed;
            }
        }
    }
    
    /// <summary>
    /// Resets the box size of the DialogueBox.
    /// Used to dynamically set the size of the box, allowing it to show expanding animations.
    /// </summary>
    void ResetBoxSize()
    {
        // The next open copies this zero into OldBoxSize, so its tween starts from the base 120 by
        // 80.
        BoxSize = Vector2.zero;
    }
}
