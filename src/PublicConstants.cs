using UnityEngine;
using System;

public class PublicConstants
{

	/// <summary>
	/// Gets the item based on its Name.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="Name">Name.</param>
    public static ItemType GetItem(string Name)
    {
		if(Name==string.Empty)
			return ItemType.None;
		
        return (ItemType)Enum.Parse(typeof(ItemType), Name, true);
    }

    /// <summary>
    /// Gets a description of the item, that can be used anywhere potentially.
    /// </summary>
    /// <param name="T">T.</param>
    public static String GetItemDescription(ItemType T)
    {
        switch (T)
        {
            case ItemType.E1_Map: return "Theatre Map";
            case ItemType.E1_Plunger: return "Plunger";
            case ItemType.E1_Apple: return "Apple";
            case ItemType.E1_Bolt: return "Crossbow Bolt";
            case ItemType.E1_Camera: return "Camera";
            case ItemType.E1_CardboardBox: return "Cardboard Box";
            case ItemType.E1_Crossbow: return "Crossbow";
            case ItemType.E1_DVD: return "Translation Software";
            case ItemType.E1_GoldenTicket: return "Golden Ticket";
            case ItemType.E1_Hook: return "Snap Hook";
            case ItemType.E1_JiffyBag: return "Jiffy Bag";
            case ItemType.E1_Key1: return "Key 1";
            case ItemType.E1_Key2: return "Key 2";
            case ItemType.E1_Key3: return "Key 3";
            case ItemType.E1_Magnet: return "Speaker Magnet";
            case ItemType.E1_MobilePhone: return "Mobile Phone";
            case ItemType.E1_Paper: return "Piece of paper";
            case ItemType.E1_Pencil: return "Pencil";
            case ItemType.E1_Remote: return "Treadmill Remote";
            case ItemType.E1_Napkin: return "Pizza Napkin";
            case ItemType.E1_Glue: return "Glue";
            case ItemType.E1_SDCard1: return "SD Card";
            case ItemType.E1_SDCard2: return "SD Card";
            case ItemType.E1_SDCard3: return "SD Card";
			case ItemType.E1_InvisibleWire: return "Invisible Wire";
			case ItemType.E1_HookedBolt: return "Hooked Bolt";
			case ItemType.E1_ThreadedApple: return "Threaded Apple";
			case ItemType.E1_GlueyThreadedApple: return "Gluey Threaded Apple";
            case ItemType.E1_RiggedBolt: return "Rigged Bolt";
            case ItemType.E1_JiffyBag_Gluey: return "Gluey Envelope";
            case ItemType.E1_JiffyBag_Stuck: return "Sealed Envelope";
        }

        return String.Empty;
    }

	/// <summary>
	/// Returns the colour code for a specific character.
	/// </summary>
	/// <returns>The character colour.</returns>
	/// <param name="C">C.</param>
	public static string GetCharacterColour(string C)
	{
		switch(C)
		{
			case "Stefan": return "FF22CC";
			case "Penelope": return "999900";
			case "Kirk": return "660000";
			case "Narrator": return "336699";
		}

		return "FFFFFF";
	}

	/// <summary>
	/// Gets the character colour for a specific person in hex format.
	/// </summary>
	/// <returns>The character colour.</returns>
	/// <param name="C">C.</param>
	public static string GetCharacterColour(Character C)
	{
		switch(C)
		{
			case Character.BleedingHeart: return "FF0000";
			case Character.ColdWarWarrior: return "006699";
			case Character.Consuela: return "AA0000";
			case Character.GodlessFairy: return "FF3366";
			case Character.Ken: return "666666";
			case Character.Kyle: return "FF00FF";
			case Character.Mel: return "000066";
			case Character.NurseJulie: return "330066";
			case Character.PurplePatriot: return "DD00DD";
			case Character.RussianSoldier: return "006600";
			case Character.Samantha: return "AA9900";
			case Character.Stan: return "660000";
			case Character.Stefan: return "666600";
			case Character.Penelope: return "990000";
			case Character.Kirk: return "3333AA";
			case Character.Narrator: return "336699";
		}

		return "FFFFFF";
	}

	/// <summary>
	/// Gets the display name for a particular character.
	/// </summary>
	/// <returns>The character display name.</returns>
	/// <param name="C">C.</param>
	public static string GetCharacterDisplayName(Character C)
	{
		switch(C)
		{
			case Character.BleedingHeart: return "Bleeding Heart";
			case Character.ColdWarWarrior: return "Cold War Warrior";
			case Character.Consuela: return "Consuela";
			case Character.GodlessFairy: return "Flamboyant Superhero";
			case Character.Ken: return "Ken";
			case Character.Kyle: return "Kyle";
			case Character.Mel: return "Mel";
			case Character.NurseJulie: return "Nurse Julie";
			case Character.PurplePatriot: return "Purple Patriot";
			case Character.RussianSoldier: return "Terrorist";
			case Character.Samantha: return "Samantha";
			case Character.Stan: return "Stan";
			case Character.Penelope: return "Penelope";
			case Character.Kirk: return "Kirk";
			case Character.Stefan: return "Stefan";
			case Character.Narrator: return "Narrator";
		}

		return String.Empty;
	}

    /// <summary>
    /// Gets a title for the episode based on the the task.
    /// </summary>
    /// <param name="T">T.</param>
    public static string GetEpisodeTaskTitle(EpisodeTask T)
    {
        switch (T)
        {
            case EpisodeTask.E1_BraveryTest: return "Talent Bravery Test";        
            case EpisodeTask.E1_FindTheatreAddress: return "Find Theatre Address";        
            case EpisodeTask.E1_FindTheatreInvitation: return "Find Theatre Invitation";        
            case EpisodeTask.E1_FindTheatreMap: return "Find Theatre Map";
            case EpisodeTask.E1_FlightTest: return "Talent Flight Test";        
            case EpisodeTask.E1_ProcessInterviews: return "Process NYPD Interviews";        
            case EpisodeTask.E1_SaveKyleFromNurseJulie: return "Rescue Kyle";     
            case EpisodeTask.E1_SpeedTest: return "Talent Speed Test";     
            case EpisodeTask.E1_StrengthTest: return "Talent Strength Test";     
            case EpisodeTask.E1_CheckInWithSam: return "Check in at the NYPD";
        }

        return "Error 101: Task description not found:" + T;
    }

    /// <summary>
    /// Gets a short description of a sub-task.
    /// </summary>
    /// <returns>The episode sub task description.</returns>
    public static string GetEpisodeSubTaskDescription(EpisodeSubTask ST)
    {
        switch (ST)
        {
            case EpisodeSubTask.E1_ProcessSDCards12: return "Lieutenant Griffith gave you two SD cards which she wants you to transcribe. You will need to use Mel's workstation in the Tech Room to process them.";
            case EpisodeSubTask.E1_InstallSpanishModule: return "Mel cannot transcribe one of the interviews until you install the Spanish Language software module on his workstation. Unfortunately, he can't remember where he put it.";
            case EpisodeSubTask.E1_ProcessSDCard2: return "The second SD card that Lieutenant Griffith gave you cannot be transcribed without the Spanish language software module. Find and install the module, and then process this card.";
            case EpisodeSubTask.E1_ProcessSDCard3: return "The final SD card you have to transcribe for Lieutenant Griffith is in a camera, somewhere in the NYPD offices. Find the camera, retrieve the card and process it for her.";
        }

        return "Error 102: Sub-Task description not found:" + ST;
    }

    /// <summary>
    /// Gets a detailed description of the specified task.
    /// </summary>
    /// <returns>The episode task description.</returns>
    /// <param name="T">T.</param>
    public static string GetEpisodeTaskDescription(EpisodeTask T)
    {
        switch (T)
        {
            case EpisodeTask.E1_BraveryTest: return "Just one more test to pass at the talent contest. Mel is going to shoot an apple off your head with a bow and arrow. It sounds pretty dangerous so you should probably find a way to make it foolproof.";
            case EpisodeTask.E1_FindTheatreAddress: return "Kyle is due at the America's Got Superpowers auditions, but he's misplaced the address of the theatre. Search the apartment and find where he wrote the address. Mel will want to see it when you find it.";
            case EpisodeTask.E1_FindTheatreInvitation: return "Kyle just remembered that you have to have an invitation to audition for the talent contest, and he has misplaced his. Find the invitation and give it to Mel for safekeeping.";
            case EpisodeTask.E1_FindTheatreMap: return "Kyle now has the address of the theatre, but has no idea where it is or how to get there. Find or create a map showing how to get to the auditions and then show it to Mel.";
            case EpisodeTask.E1_FlightTest: return "Stefan has surprised Kyle with a fourth test. In order to successfully complete the audition, you need to have Kyle 'fly' in front of the backdrop. ";
            case EpisodeTask.E1_ProcessInterviews: return "Lieutenant Griffith wants you to transcribe interviews on three SD cards. She left two of the cards on her desk, but the third one is in a camera which has gone missing. Find the third SD card and transcribe all three on Mel's workstation in the Tech Room.";
            case EpisodeTask.E1_SaveKyleFromNurseJulie: return "Kyle has been committed to the LaideVue psychiatric facility by Nurse Julie. He is behaving strangely so it's possible that she's genuinely concerned for him, but she seems to favour euthanasia as a treatment for almost anything. You need to get Kyle out of here at all costs.";
            case EpisodeTask.E1_SpeedTest: return "In order to make further progress in the talent contest, Kyle has to prove that he has superspeed. Get the treadmill up to the fastest setting and run as fast as you can.";
            case EpisodeTask.E1_StrengthTest: return "In order to progress in the talent contest, Kyle needs to pass three tests. The first test is the Test Your Strength machine on the stage. All he needs to do is to hit the plate with the hammer and make the bell ring.";
            case EpisodeTask.E1_CheckInWithSam: return "Detective Griffith wants you at the NYPD to do some work on your day off. If you want to make it to the auditions in time, you should hurry.";
        }

        return "Error 101: Task description not found:" + T;
    }

    /// <summary>
    /// Gets a map location description.
    /// </summary>
    /// <returns>The map location.</returns>
    /// <param name="M">M.</param>
    public static string GetMapLocation(MapLocation M)
    {
        switch (M)
        {
            case MapLocation.E1_Hospital: return "Laide Vue Hospital";
            case MapLocation.E1_KyleAndMelApartment: return "Kyle's Apartment";
            case MapLocation.E1_NYPDPrecinct: return "NYPD Precinct";
            case MapLocation.E1_Park: return "Park";
            case MapLocation.E1_Theatre: return "Theatre Auditions";
        }

        Debug.LogError("Location Not Found!");
        return "Unknown";
    }

    public static MapLocation GetMapLocation(string Name)
    {
        Debug.Log("GetMapLocation:" + Name);
        return (MapLocation)Enum.Parse(typeof(MapLocation), Name, true);
    }

    public static EpisodeTask GetEpisodeTask(string Name)
    {
        return (EpisodeTask)Enum.Parse(typeof(EpisodeTask), Name, true);
    }

    public static EpisodeSubTask GetEpisodeSubTask(string Name)
    {
        return (EpisodeSubTask)Enum.Parse(typeof(EpisodeSubTask), Name, true);
    }

    public static EpisodeFlag GetEpisodeFlag(string Name)
    {
        return (EpisodeFlag)Enum.Parse(typeof(EpisodeFlag), Name, true);
    }

    public static Achievement GetAchievement(string Name)
    {
        return (Achievement)Enum.Parse(typeof(Achievement), Name, true);
    }

    public enum EpisodeSubTask
    {
        E1_ProcessSDCards12,
        E1_ProcessSDCard2,
        E1_ProcessSDCard3,
        E1_InstallSpanishModule
    }

    public enum MapLocation
    {
        E1_KyleAndMelApartment,
        E1_Theatre,
        E1_NYPDPrecinct,
        E1_Park,
        E1_Hospital,
        E2_KyleAndMelApartment,
        E2_PatriotCave,
        E2_CityHall,
        E2_TVProductionOffice,
        E2_Hospital,
        E2_NYPDPrecinct,
        E2_TrueBelievers,
        E2_Park,
        E3_KyleAndMelApartment,
        E3_PatriotCave,
        E3_CityHall,
        E3_TrueBelievers,
        E3_NYPDPrecinct,
        E3_WilsonChaseBank,
        E3_EllisIsland
    }

    public enum EpisodeTask
    {
        E1_FindTheatreAddress,
        E1_FindTheatreMap,
        E1_FindTheatreInvitation,
        E1_ProcessInterviews,
        E1_StrengthTest,
        E1_SpeedTest,
        E1_FlightTest,
        E1_BraveryTest,
        E1_SaveKyleFromNurseJulie,
        E1_CheckInWithSam
    }

    public enum ItemType
    {
        E1_Map,
        E1_Plunger,
        E1_Apple,
        E1_Bolt,
        E1_Camera,
        E1_CardboardBox,
        E1_Crossbow,
        E1_DVD,
        E1_GoldenTicket,
        E1_Hook,
        E1_JiffyBag,
        E1_Key1,
        E1_Key2,
        E1_Key3,
        E1_Magnet,
        E1_MobilePhone,
        E1_Paper,
        E1_Pencil,
        E1_Remote,
        E1_Napkin,
        E1_Glue,
        E1_SDCard1,
        E1_SDCard2,
        E1_SDCard3,
        E1_InvisibleWire,
        E1_HookedBolt,
        E1_ThreadedApple,
        E1_GlueyThreadedApple,
        E1_RiggedBolt,
        E1_JiffyBag_Gluey,
        E1_JiffyBag_Stuck,
        None
    }

    public enum TaskState
    {
        Unstarted,
        Active,
        Complete
    }

    public enum CustomWrapMode
    {
        Clamp,
        ClampForever,
        Default,
        Loop,
        Once,
        PingPong
    }

    public enum Character
    {
        PurplePatriot,
        Mel,
        Kyle,
        Samantha,
        BleedingHeart,
        GodlessFairy,
        ColdWarWarrior,
        Consuela,
        Stan,
        NurseJulie,
        Ken,
        RussianSoldier,
        Penelope,
        Kirk,
        Stefan,
        Narrator,
        None
    }

    public enum Episode
    {
        E1,
        E2,
        E3
    }

    public enum MessageType
    {
        Float,
        Int,
        String,
        Bool
    }

    public enum EpisodeFlag
    {
        /// <summary>
        /// Mel is in charge in this scene.
        /// </summary>
        E1_MelIsInCharge,
        /// <summary>
        /// This flag is set when the player's played the 'rant' about hidden objects
        /// </summary>
        E1_PlayedHiddenObjectRant,
        /// <summary>
        /// This flag is set when the player has been given the task to locate the 
        /// Theatre map and the golden ticket.
        /// </summary>
        E1_GetMapAndTicketTaskActive,
        /// <summary>
        /// This flag is set when Kyle has used the cpu in the apartment while Mel was out of the room for a first time.
        /// </summary>
        E1_UseComputerMelAlone1,
        /// <summary>
        /// This flag is set when Kyle has used the cpu in the apartment while Mel was out of the room for a second time.
        /// </summary>
        E1_UseComputerMelAlone2,
        /// <summary>
        /// This flag is set when Kyle has used the cpu in the apartment while Mel was out of the room for a third time.
        /// </summary>
        E1_UseComputerMelAlone3,
        /// <summary>
        /// This flag is set once the blinds are open
        /// </summary>
        E1_BlindsAreOpen,
        /// <summary>
        /// This flag is set once the player's entered the theatre.
        /// </summary>
        E1_InTheTheatre,
        /// <summary>
        /// This flag is set once you've taken the map to use later.
        /// </summary>
        E1_TakenMap,
        /// <summary>
        /// This flag is set once you've taken the plunger.
        /// </summary>
        E1_TakenPlunger,
        /// <summary>
        /// This flag is set once you've spoken to Stefan in the theatre lobby.
        /// </summary>
        E1_SpokenToStefan,
        /// <summary>
        /// This flag is set once you've spoken to Penelope in the theatre lobby.
        /// </summary>
        E1_SpokenToPenelope,
        /// <summary>
        /// This flag is set once you've spoken to Kirk in the theatre lobby.
        /// </summary>
        E1_SpokenToKirk,
        /// <summary>
        /// This flag is set once you've talked about Dennis Leary with Kirk.
        /// </summary>
        E1_TalkedAboutDennisLeary,
        /// <summary>
        /// This flag is set once the player has been sent to the hospital
        /// </summary>
        E1_NurseJulieWaitingForEvaluation,
        /// <summary>
        /// This flag is set once the player has been greeted by nurse julie in the hospital
        /// </summary>
        E1_NurseJulieIntroDone,
        /// <summary>
        /// This flag is set once the player's asked Nurse Julie about the doctor.
        /// </summary>
        E1_AskedNurseJulieAboutDoctor,
        /// <summary>
        /// This flag is set once nurse julie has given the player permission to open the hospital room
        /// curtain.
        /// </summary>
        E1_HavePermissionToOpenCurtain,
        /// <summary>
        /// This flag is set once the player has opened the hospital curtain.
        /// </summary>
        E1_HospitalCurtainOpen,
        /// <summary>
        /// This flag is set when the player's taken the hospital key from under the door
        /// </summary>
        E1_TakenHospitalKey,
        /// <summary>
        /// Called once a conversation with the 'flamboyant superhero' has been triggered.
        /// </summary>
        E1_GodlessFairyIntroDone,
        /// <summary>
        /// This flag is set when the super hero has said that he is 'Entering'
        /// </summary>
        E1_GodlessFairyIsEnteringContest,
        /// <summary>
        /// This flag is set when the flamboyant superhero says 'I'm Taking Part'
        /// </summary>
        E1_GodlessFairyWillBeEnteringContest,
        /// <summary>
        /// This flag is set when the superhero says 'I'm Making a Political'
        /// </summary>
        E1_GodlessFairyIsMakingAPoliticalStatement,
        /// <summary>
        /// This flag is set when consuella has barred your from entering without a superpower name.
        /// </summary>
        E1_ConsuelaWillNotLetYouInWithoutAName,
        /// <summary>
        /// This is called when the first conversation for bleeding heart has been completed.
        /// </summary>
        E1_BleedingHeartIntroDone,
        /// <summary>
        /// 'What should my NAME BE' has been asked.
        /// </summary>
        E1_AskedBleedingHeartWhatNameShouldBe,
        /// <summary>
        /// This is fired when the initial conversation with Sam has completed once.
        /// </summary>
        E1_SamIntroDone,
        E1_SamHasASister,
        E1_MadeChitChatWithSam,
        E1_AskedAboutDayOff,
        E1_SamHasDescribedJob,
        E1_SamHasLeftTheBuilding,
        /// <summary>
        /// This is fired when the first interaction with Mel is complete
        /// </summary>
        E1_MelIntroDone,
        /// <summary>
        /// This is fired once the cutscene showing the NYPD interiors has played
        /// </summary>
        E1_NYPDExteriorOpeningCutscenePlayed,
        /// <summary>
        /// This is set once kyle has picked a name based on the player's choices
        /// </summary>
        E1_KyleHasPickedAName,
        /// <summary>
        /// This is fired when kyle has opened the newspaper and discovered that he's had a stroke.
        /// </summary>
        E1_KyleHavingStroke,
        /// <summary>
        /// This is used to indicate that kyle is in the bathroom, so that care can be taken when
        /// spawning items in the stage/green room area.
        /// </summary>
        E1_KyleIsInBathroom,
        /// <summary>
        /// Kyle is at the talent contest
        /// </summary>
        E1_AtTheAuditions,
        /// <summary>
        /// Player has read the newspaper on the audiltions day
        /// </summary>
        E1_ReadNewspaper,
        /// <summary>
        /// Kyle is at the NYPD
        /// </summary>
        E1_AtTheNYPD,
        /// <summary>
        /// Kyle has spoken to Mel in the NYPD offices
        /// </summary>
        E1_SpokenToMel,
        /// <summary>
        /// Flags that Mel has refered to Kyle by his 'real' name.
        /// </summary>
        E1_KyleIsKyle,
        /// <summary>
        /// This flag is set when the initial cutscene of the game plays.
        /// </summary>
        E1_PlayedOpeningCutscene,
        /// <summary>
        /// This flag is set when Kyle has spoken to Sam and can re-access his in-tray.
        /// </summary>
        E1_SpokenToSam,
        /// <summary>
        /// This flag is set when the player has checked the in tray for the first time today in Sam's office.
        /// </summary>
        E1_InTrayChecked1,
        /// <summary>
        /// This flag is set when the player has been taken into the auditions put hasn't checked the in tray yet.
        /// </summary>
        E1_InTrayChecked2,
        /// <summary>
        /// This flag is set the second time that the player checks the in-tray.
        /// </summary>
        E1_InTrayChecked3,
        /// <summary>
        /// This flag is set when Stefan won't let Consuela audition.
        /// </summary>
        E1_StefanWontLetConsuelaAudition,
        E1_StefanWontLetConsuelaAudition2,
        /// <summary>
        /// This flag is set when Consuela can audition.
        /// </summary>
        E1_ConsuelaCanAudition,
        /// <summary>
        /// This flag is set once the game has activated the detractor that makes the first strength
        /// test fail.
        /// </summary>
        E1_TestYourStrengthMachineRigged,
        E1_SpokenToConsuela,
        /// <summary>
        /// This flag is set when the player has spoken to Consuela twice.
        /// </summary>
        E1_SpokenToConsuela2,
        /// <summary>
        /// This flag is set when the player is asking for a name for Bleeding Heart.
        /// </summary>
        E1_BleedingHeartSuggestedName,
        /// <summary>
        /// When Bleeding Heart has failed an audition and is having a crisis of confidence.
        /// </summary>
        E1_BleedingHeartHavingCrisisOfConfidence,
        /// <summary>
        /// Spoken with bleeding heart more than once.
        /// </summary>
        E1_SpokenToBleedingHeart,
        /// <summary>
        /// Flags that Kyle has failed the strength test
        /// </summary>
        E1_FailedStrengthTest,
        /// <summary>
        /// Flag that's set when kyle has failed the speed test
        /// </summary>
        E1_FailedSpeedTest,
        /// <summary>
        /// Flag that is set when bleeding heart has been to the gym.
        /// </summary>
        E1_BleedingHeartHasWonThroughToBootCamp,
        /// <summary>
        /// Flag that's set when Kyle has the green room photo
        /// </summary>
        E1_ExaminedGreenRoomPhoto,
        /// <summary>
        /// Flag that indicates that Kyle's ready to use the hooked bolt.
        /// </summary>
        E1_RiggedCrossbowReady,
        /// <summary>
        /// Flag that indicates that Kyle knows what the gaffer door is.
        /// </summary>
        E1_KyleKnowsWhatTheGafferDoorIs,
        /// <summary>
        /// The flag that indicates that Consuela is unblocking the toilet in the ballroom.
        /// </summary>
        E1_ConsuelaIsUnblockingToilet,
        E1_BathroomIsFlooded,
        /// <summary>
        /// Flag that's set when Kyle's thought about using the hidden speaker to escape
        /// </summary>
        E1_ThoughtAboutUsingSpeaker,
        /// <summary>
        /// Flag that's set when you've noticed the glue
        /// </summary>
        E1_ExaminedGlue,
        /// <summary>
        /// Flag that's set when Kyle's thought about taking the pencil
        /// </summary>
        E1_ThoughtAboutTakingPencil,
        /// <summary>
        /// This flag is set once consuella has offered to give kyle stage advice.
        /// </summary>
        E1_ConsuelaHasOfferedStageAdvice,
        /// <summary>
        /// Flag that's set when the floor tile has been removed
        /// </summary>
        E1_FloorTileRemoved,
        /// <summary>
        /// Flag that's set when the player has toilet paper in their inventory
        /// </summary>
        E1_HaveToiletPaperInInventory,
        E1_ToiletPaperInToilet1,
        E1_ToiletPaperInToilet2,
        E1_ToiletPaperInToilet3,
        E1_ExaminedToilet,
        E1_ToiletBlockedWithPlunger,
        E1_SpokenToColdWarWarrior,
        E1_ColdWarWarriorHasIcePowers,
        E1_ColdWarWarriorHasReachedBootcamp,
        E1_GreenRoomSpeakerOpened,
        /// <summary>
        /// This flag is set when Kyle has completed the slow speed treadmill test
        /// </summary>
        E1_KyleOnTreadmill_Slow,
        /// <summary>
        /// This flag is set when Kyle has completed the medium speed treadmill test
        /// </summary>
        E1_KyleOnTreadmill_Medium,
        /// <summary>
        /// This flag is set when Kyle has completed the fast speed treadmill test
        /// </summary>
        E1_KyleOnTreadmill_Fast,
        /// <summary>
        /// This flag is set when Kyle has his remote in inventory
        /// </summary>
        E1_HaveRemoteForTreadmill,
        /// <summary>
        /// This flag is used to show that Kirk has a crush on Consuela.
        /// </summary>
        E1_KirkHasACrushOnConsuela,
        /// <summary>
        /// Flag that's set when Bleeding Heart has been backstage
        /// </summary>
        E1_BleedingHeartInGreenRoom,
        E1_TreadmillHasASecret,
        E1_GotConsuelasPhoneNumber,
        E1_KirkWantsConsuelasNumber,
        E1_SpanishLanguageModuleInstalled,
        E1_SDCard1Transcribed,
        E1_TechRoomJiffyBagTaken,
        E1_MelDoesNotRecognizeThisBox,
        E1_SDCard2Transcribed,
        E1_SDCard3Transcribed,
        E1_CameraTaken,
        E1_AskedNurseJulieAboutAltercation,
        E1_GotKeyToBathroom,
        E1_KyleBackInBed,
        E1_KyleReadyForEvaluation,
        E1_SpokenToNurseJulie,
        E1_ReadKylesDatingEmails1,
        E1_ReadKylesDatingEmails2,
        E1_ReadKylesDatingEmails3,
        E1_MelKnowsAboutJenny,
        E1_SpokenToMel2,
        E1_SpokenToMel3,
        E1_ConsuelaWantsAudition,
        E1_KirkEarnsLessMoney,
        E1_AskedConsuelaForAFavour,
        E1_ConsuelaGavePatriotAPencil,
        E1_KyleHasTheFileCabinetKey,
        E1_KyleHasTheGafferDoorKey,
        E1_GafferDoorOpen,
        E1_KyleHasTakenAHook,
        E1_AuditoriumSetup,
        E1_MustPlayCrossbowConversation,
        E1_HavePlayedCrossbowConversation,
        E1_AskedCWWAboutEnteringContest,
        E1_WhyDefect,
        E1_AskedColdWarWarriorAboutSuperpowers,
        E1_ThermostatTurnedUp,
        /// <summary>
        /// This flag is set once consuela has removed her underwear.
        /// </summary>
        E1_ConsuelaRemovedUnderwear,
        /// <summary>
        /// This flag is set once you've spoken to the patriot at least once in the theatre.
        /// </summary>
        E1_SpokenToPurplePatriot,
        E1_GreenRoomOpeningConversationPlayed,
        E1_FirstPieceOfToiletPaperTaken,
        E1_GotHintFromMelAboutInvisibleWire,
        /// <summary>
        /// Flag that's set when the player's complimented kirk.
        /// </summary>
        E1_ButteredKirkUp,
        E1_SpokenToFlamboyantSuperhero,
        /// <summary>
        /// This flag is set once Consuela has the gaffer door key in inventory
        /// </summary>
        E1_ConsuelaHasGafferDoorKey,
        E1_Mel_Hint_Unlocked_01,
        E1_Mel_Hint_Unlocked_02,
        E1_Mel_Hint_Unlocked_03,
        E1_Mel_Hint_Unlocked_04,
        E1_Mel_Hint_Unlocked_05,
        E1_Mel_Hint_Unlocked_06,
        E1_Mel_Hint_Unlocked_07,
        E1_Mel_Hint_Unlocked_08,
        E1_Mel_Hint_Unlocked_09,
        E1_Mel_Hint_Unlocked_10,
        E1_Mel_Hint_Unlocked_11,
        E1_Mel_Hint_Unlocked_12,
        E1_Mel_Hint_Unlocked_13,
        E1_Mel_Hint_Unlocked_13B,
        E1_Mel_Hint_Unlocked_14,
        E1_Mel_Hint_Unlocked_15,
        E1_Mel_Hint_Unlocked_16,
        E1_Mel_Hint_Unlocked_17,
        E1_Mel_Hint_Unlocked_18,
        E1_Mel_Hint_Unlocked_19,
        E1_Mel_Hint_Unlocked_20,
        E1_Mel_Hint_Unlocked_21,
        E1_Mel_Hint_Unlocked_22,
        E1_Mel_Hint_Unlocked_23,
        E1_Mel_Hint_Unlocked_24,
        E1_Mel_Hint_Unlocked_25,
        E1_Mel_Hint_Unlocked_26,
        E1_Mel_Hint_Unlocked_27,
        E1_Mel_Hint_Unlocked_28,
        E1_Mel_Hint_Unlocked_29,
        E1_Mel_Hint_Unlocked_30,
        E1_Mel_Hint_Unlocked_30B,
        E1_Mel_Hint_Unlocked_31,
        E1_Mel_Hint_Unlocked_32,
        E1_Mel_Hint_Unlocked_33,
        E1_Mel_Hint_Unlocked_34,
        E1_Mel_Hint_Unlocked_35,
        E1_Mel_Hint_Unlocked_36,
        E1_Mel_Hint_Unlocked_37,
        E1_Mel_Hint_Unlocked_38,
        E1_Mel_Hint_Unlocked_39,
        E1_Mel_Hint_Unlocked_40,
        E1_Mel_Hint_Unlocked_41,
        E1_Mel_Hint_Unlocked_42,
        E1_Mel_Hint_Unlocked_43,
        E1_Mel_Hint_Unlocked_44,
        E1_Mel_Hint_Unlocked_45,
        E1_Mel_Hint_Unlocked_46,
        E1_Mel_Hint_Unlocked_47,
        E1_Mel_Hint_Unlocked_48,
        E1_Mel_Hint_Unlocked_49,
        E1_Mel_Hint_Unlocked_50,
        E1_Picked_Up_Hooks,
        E1_Picked_Up_Invisible_Wire,
        E1_Picked_Up_Glue,
        E1_Stefan_Putdown_Heard_01,
        E1_Stefan_Putdown_Heard_02,
        E1_Stefan_Putdown_Heard_03,
        E1_Stefan_Putdown_Heard_04,
        E1_Stefan_Putdown_Heard_05,
        E1_Stefan_Putdown_Heard_06,
        E1_Stefan_Putdown_Heard_07,
        E1_Stefan_Putdown_Heard_08,
        E1_Stefan_Putdown_Heard_09,
        E1_Stefan_Putdown_Heard_10,
        E1_Stefan_Putdown_Heard_11,
        E1_Stefan_Putdown_Heard_12,
        E1_Stefan_Putdown_Heard_13,
        E1_Stefan_Putdown_Heard_14,
        E1_KyleTriedToChangeThermostat,
        E1_ColdWarWarriorToldYouAboutFloorTile,
        E1_AskedForSpeakerHelp1,
        E1_AskedForSpeakerHelp2,
        E1_AskedForTYSMHelp1,
        E1_AskedForTYSMHelp2,
        E1_AskedForGafferDoorHelp1,
        E1_AskedForCrossbowHelp1,
        E1_AskedForCrossbowHelp2,
        E1_AskedForFlightHelp1,
        E1_Mel_Hint_Unlocked_23B,
        E1_Mel_Hint_Unlocked_43B,
        E1_KyleHasHeardOfInvisibleWire,
        E1_KyleDoneTreadmill1,
        E1_KyleDoneTreadmill2,
        E1_KyleDoneTreadmill3,
        E1_GreetedMel1,
        E1_GreetedMel2,
        E1_FarewellMel1,
        E1_FarewellMel2,
        E1_GreetedConsuela1,
        E1_GreetedConsuela2,
        E1_FarewellConsuela1,
        E1_GreetedNurse1,
        E1_GreetedNurse2,
        E1_FarewellNurse1,
        E1_GreetedKirk1,
        E1_GreetedKirk2,
        E1_FarewellKirk1,
        E1_GreetedStefan1,
        E1_GreetedStefan2,
        E1_FarewellStefan1,
        E1_GreetedPenelope1,
        E1_GreetedPenelope2,
        E1_FarewellPenelope1,
        E1_GreetedFlamboyant1,
        E1_GreetedFlamboyant2,
        E1_FarewellFlamboyant1,
        E1_GreetedCWW1,
        E1_GreetedCWW2,
        E1_FarewellCWW1,
        E1_GreetedHeart1,
        E1_GreetedHeart2,
        E1_FarewellHeart1,
        E1_KyleNeedsHelp,
        E1_GreetedSam1,
        E1_GreetedSam2,
        E1_FarewellSam1,
        E1_FarewellPatriot,
        E1_Tutorial_Intro_Played,
        E1_Tutorial_EnvelopeTaken,
        E1_Tutorial_GlueTaken,
        E1_Tutorial_EnvelopeExamined,
        E1_Tutorial_ExaminedInbox1,
        E1_Tutorial_ExaminedInbox2,
        E1_Tutorial_ExaminedGlueyEnvelope1,
        E1_Tutorial_ExaminedGlueyEnvelope2,
        E1_Tutorial_Hint1_Unlocked,
        E1_Tutorial_Hint2_Unlocked,
        E1_Tutorial_Hint3_Unlocked,
        E1_Tutorial_Hint4_Unlocked,
        E1_Tutorial_Hint5_Unlocked,
        E1_Tutorial_Hint6_Unlocked,
        E1_Tutorial_RefusedToTakeEnvelope,
        E1_Tutorial_RefusedToTakeGlue,
        E1_AskedHeartAboutNames,
        E1_LockOutInventoryScreen
    }

    public enum Achievement
    {
        SLOP_E1_BALLSOFSTEEL,
        SLOP_E1_BALLSMISSING,
        SLOP_E1_IAIMTOMISBEHAVE,
        SLOP_E1_MMMPIZZA,
        SLOP_E1_FROMHERETOTHERE,
        SLOP_E1_DONTBEAWONKA,
        SLOP_E1_NILDESPERANDUM,
        SLOP_E1_INJUSTAJIFFY,
        SLOP_E1_HABLAESPANOL,
        SLOP_E1_POORLUCY,
        SLOP_E1_ONLYANHOUR,
        SLOP_E1_MYSECRETIDENTITY,
        SLOP_E1_WEAKASWATER,
        SLOP_E1_WITHCLOGSIN,
        SLOP_E1_MAGNETICPERSONALITY,
        SLOP_E1_WHOSTHEDADDY,
        SLOP_E1_ATORTOISEINTREACLE,
        SLOP_E1_CUPIDSTUNTS,
        SLOP_E1_TOTHEMAX,
        SLOP_E1_CONSUELASGOTTALENT,
        SLOP_E1_MACGOOBER,
        SLOP_E1_WILLIAMTELL,
        SLOP_E1_SEVENWEEKITCH,
        SLOP_E1_VINEGARSTROKE,
        SLOP_E1_THEPATRIOTANDI,
        SLOP_E1_KEEPINGITREAL,
        SLOP_E1_LOSINGMYMIND,
        SLOP_E1_WHEDONESQUE,
        SLOP_E1_SIDEOFTHEANGELS,
        SLOP_E1_BRASSMONKEYS,
        SLOP_E1_TRUEPATRIOT,
        SLOP_E1_MAKEEMWONDER,
        SLOP_E1_YOUREGORGIAS,
        SLOP_E1_APATRIOTISBORN,
        SLOP_E1_NOTINMYBACKLOG,
    }

    public delegate void SaveCallback(SaveGameData D);
    public delegate void AudioStreamCallback(AudioClip C);
    public delegate void AnimationStreamCallback(AnimationClip C);
    public delegate void FixedFlagsCallback(bool bFlagsFixed);
    public delegate void ControlTypeCallback(MainMenuSettings.LastInputType L);
    public delegate void PreloadConversationNodeCallback(ConversationNode N);
    public delegate void SimpleCallback();
    public delegate void FloatCallback(float f);
}
