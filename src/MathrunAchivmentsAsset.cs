/*
 * Defines twelve achievements as static fields, each built with a delegate that refreshes its
 * localized name and text and, for most, tests a threshold and awards it, plus a second delegate
 * that, while the achievement is not yet achieved, mostly hooks it to game, store, server or
 * social events. Progress counters for doors, presents, crazy answers and skills live in
 * PlayerPrefs, so they persist between sessions. GetSprite fills a name-to-sprite cache the first
 * time a field is built and serves each icon by key. GetAchivments hands the whole set to whatever
 * consumes IAchivmentsAsset.
 */
using MultyLanguages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MathrunAchivmentsAsset : IAchivmentsAsset {
    public static Achievement tutorial_completed = new Achievement("tutorial", "tutorial", "Complete Tutorial", delegate()
    {
        tutorial_completed.EditName((string)MultyLanguageSystem.GetLanguageItem("ach0_name"));
        tutorial_completed.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach0_desc"));
    },delegate()
    {
        tutorial_completed.CheckCondition();
        // ShowTutorial is set to the inverse of the achieved flag, so the tutorial is shown only
        // while this achievement is still unachieved.
        Tutorial.tutorial.ShowTutorial = !tutorial_completed.achived;
    },true,GetSprite("Cap"));

	/// <summary>
	/// The three score achievements share one pattern: the second delegate subscribes
	/// CheckCondition to onAddScore while unachieved, and the first awards once the score reaches
	/// the threshold (50 here, then 100 and 200) and removes that same subscription.
	/// </summary>
	public static Achievement score_50 = new Achievement("Score 50", "score_50", "Score 50 points", delegate()
	{
		score_50.EditName((string)MultyLanguageSystem.GetLanguageItem("ach1_name"));
        score_50.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach1_desc"));

        if (!score_50.achived && GamePlayDirector.gamePlayDirector.GetScore() >= 50)
		{			
			score_50.Achive();
			// A new UAction over the same target and method compares equal to the one subscribed
			// below, so this removal detaches it and later score gains stop calling
			// CheckCondition.
			GamePlayDirector.gamePlayDirector.onAddScore -= new UAction (score_50.CheckCondition);
		}
	},delegate()
	{
		if (!score_50.achived)
			GamePlayDirector.gamePlayDirector.onAddScore += score_50.CheckCondition;
		
        score_50.EditName((string)MultyLanguageSystem.GetLanguageItem("ach1_name"));
        score_50.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach1_desc"));
    }, true, GetSprite("50_score"));


	public static Achievement score_100 = new Achievement("Score 100", "score_100", "Score 100 points", delegate()
	{
        score_100.EditName((string)MultyLanguageSystem.GetLanguageItem("ach2_name"));
        score_100.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach2_desc"));

        if (!score_100.achived && GamePlayDirector.gamePlayDirector.GetScore() >= 100)
		{			
			score_100.Achive();
			GamePlayDirector.gamePlayDirector.onAddScore -= new UAction (score_100.CheckCondition);	
		}

	},delegate()
	{
		if (!score_100.achived)
			GamePlayDirector.gamePlayDirector.onAddScore += score_100.CheckCondition;

        score_100.EditName((string)MultyLanguageSystem.GetLanguageItem("ach2_name"));
        score_100.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach2_desc"));
    }, true, GetSprite("100_score"));
	public static Achievement score_200 = new Achievement("Score 200", "score_200", "Score 200 points", delegate()
	{
        score_200.EditName((string)MultyLanguageSystem.GetLanguageItem("ach3_name"));
        score_200.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach3_desc"));

        if (!score_200.achived && GamePlayDirector.gamePlayDirector.GetScore() >= 200)
		{			
			score_200.Achive();
			GamePlayDirector.gamePlayDirector.onAddScore -= new UAction (score_200.CheckCondition);	
		}

	},delegate()
	{
		if (!score_200.achived)
			GamePlayDirector.gamePlayDirector.onAddScore += score_200.CheckCondition;

        score_200.EditName((string)MultyLanguageSystem.GetLanguageItem("ach3_name"));
        score_200.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach3_desc"));
    }, true, GetSprite("200_score"));
	public static Achievement first_present = new Achievement("First Present", "first_present", "Get first present in the store!", delegate()
	{
        first_present.EditName((string)MultyLanguageSystem.GetLanguageItem("ach4_name"));
        first_present.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach4_desc"));
    },delegate()
	{
		if (!first_present.achived)
		{
			// Any present counts; after CheckCondition the handler calls Achive directly, with no
			// threshold to meet.
			RandomPresent.OnRandomPresent += delegate(Soomla.Store.VirtualItem arg1, int arg2, int arg3)
			{
				first_present.CheckCondition();
				first_present.Achive();

			};
		}

        first_present.EditName((string)MultyLanguageSystem.GetLanguageItem("ach4_name"));
        first_present.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach4_desc"));
    }, true, GetSprite("first_present"));


	public static Achievement the_king = new Achievement("The King", "the_king", "Take first place in the leaderboard", delegate()
	{
        the_king.EditName((string)MultyLanguageSystem.GetLanguageItem("ach5_name"));
        the_king.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach5_desc"));

        // A leaderboard position of 1 or lower counts as first place; the login check comes first,
        // so user is read only for a logged-in session.
        if (!the_king.achived && MathRunServer.server.IsLoggedIn() && MathRunServer.server.user.position <= 1)
		{			
			the_king.Achive();
		}

	},delegate()
	{
		if (!the_king.achived)
		{
			// The check re-runs each time a top response arrives; the returned array itself is not
			// used.
			ServerEvents.onUpdatetopResponseAsyncDone += delegate(TOPResponseTOPUserInfo[] arg1)
			{
				the_king.CheckCondition();
			};
		}

        the_king.EditName((string)MultyLanguageSystem.GetLanguageItem("ach5_name"));
        the_king.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach5_desc"));
    }, true, GetSprite("king"));

	public static Achievement pro_player = new Achievement("Pro", "pro_player", "Buy unlimited energy", delegate()
	{
        pro_player.EditName((string)MultyLanguageSystem.GetLanguageItem("ach6_name"));
        pro_player.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach6_desc"));
    // Awarded once the player holds a positive balance of the unlimited-energy item.
    if (!pro_player.achived && Soomla.Store.StoreInfo.GetItemByItemId(Soomla.Store.MathRunStoreAsset.UNLIMITED_ENERGY.ItemId).GetBalance() > 0)
		{			
			pro_player.Achive();
		}

	},delegate()
	{
		if (!pro_player.achived)
			Soomla.Store.StoreEvents.OnItemPurchased+= delegate(Soomla.Store.PurchasableVirtualItem arg1, string arg2)
			{
				pro_player.CheckCondition();
			}; 
		
		

        pro_player.EditName((string)MultyLanguageSystem.GetLanguageItem("ach6_name"));
        pro_player.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach6_desc"));
    }, true, GetSprite("pro"));

	public static Achievement doors_master = new Achievement("Doors master", "doors_master", "Open 500 doors. Opened {0}", delegate()
	{
        doors_master.EditName((string)MultyLanguageSystem.GetLanguageItem("ach7_name"));
        // The localized text receives the current door count as its first argument, read as 0 when
        // the key is unset.
        doors_master.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach7_desc"),PlayerPrefs.GetInt("doors_opened")));

        if (!doors_master.achived && PlayerPrefs.GetInt("doors_opened") >= 500)
		{			
			doors_master.Achive();
		}

	},delegate()
	{
		if (!doors_master.achived)
			GamePlayDirector.gamePlayDirector.onRightAnswer += delegate() {

				// Each right answer counts as one opened door; the stored total grows by one and
				// is then tested against 500 in the first delegate.
				PlayerPrefs.SetInt("doors_opened",PlayerPrefs.GetInt("doors_opened") + 1);
				doors_master.CheckCondition();
			};

        doors_master.EditName((string)MultyLanguageSystem.GetLanguageItem("ach7_name"));
        doors_master.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach7_desc"),PlayerPrefs.GetInt("doors_opened")));
    }, true, GetSprite("door_master"));

	public static Achievement presents_waiter = new Achievement("Presents Waiter", "presents_waiter", "Get 10 presents", delegate()
	{
        presents_waiter.EditName((string)MultyLanguageSystem.GetLanguageItem("ach8_name"));
        if (!presents_waiter.achived && PlayerPrefs.GetInt("presenets_recevied",0) >= 10)
		{			
			presents_waiter.Achive();
		}
        // The message receives the target 10 and the number still missing; with 3 presents
        // recorded it gets 10 and 7.
        presents_waiter.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach8_desc"), 10, (10 - PlayerPrefs.GetInt("presenets_recevied"))));

    },delegate()
	{
        presents_waiter.EditName((string)MultyLanguageSystem.GetLanguageItem("ach8_name"));

        if (!presents_waiter.achived)
        {
            presents_waiter.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach8_desc"), 10, (10 - PlayerPrefs.GetInt("presenets_recevied",0))));
            // Every present adds one to the stored count before the 10-present test runs.
            RandomPresent.OnRandomPresent += delegate (Soomla.Store.VirtualItem arg1, int arg2, int arg3)
            {
                PlayerPrefs.SetInt("presenets_recevied", PlayerPrefs.GetInt("presenets_recevied", 0) + 1);
                presents_waiter.CheckCondition();
            };
        }
        else
            presents_waiter.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach8_desc"), 10, 0));
    }, true, GetSprite("first_present"));

    public static Achievement social_guy = new Achievement("Social Guy", "social_guy", "Share from leadearboard or stats", delegate()
    {
        social_guy.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_9_name"));
        social_guy.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach_9_desc"));

    }, delegate ()
    {
        social_guy.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_9_name"));
        social_guy.EditMessage((string)MultyLanguageSystem.GetLanguageItem("ach_9_desc"));


        if (!social_guy.achived)
        {
            // The variable starts as an empty delegate so the handler added next can refer to it;
            // when the handler runs, the variable holds the combined delegate that was subscribed,
            // so the removal below detaches exactly that.
            Action<Soomla.Profile.Provider, Soomla.Profile.SocialActionType, string> OnSharedWithRemotePlatform = delegate (Soomla.Profile.Provider arg1, Soomla.Profile.SocialActionType arg2, string arg3)
            {
            };

            OnSharedWithRemotePlatform += delegate (Soomla.Profile.Provider proviedr, Soomla.Profile.SocialActionType actionType, string payload)
            {
                // Only finished UPDATE_STORY actions award this; other social actions leave the
                // subscription in place.
                if (actionType == Soomla.Profile.SocialActionType.UPDATE_STORY)
                {
                    social_guy.Achive();
                    Soomla.Profile.ProfileEvents.OnSocialActionFinished -= OnSharedWithRemotePlatform;
                }
            };
            Soomla.Profile.ProfileEvents.OnSocialActionFinished += OnSharedWithRemotePlatform;
        }

    }, true, GetSprite("social_guy"));

    public static Achievement madman = new Achievement("Madman", "madman", "Get crazy 50 times", delegate ()
    {
        madman.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_10_name"));
        madman.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach_10_desc"), 50, (50 - PlayerPrefs.GetInt("crazy", 0))));

        if (!madman.achived && PlayerPrefs.GetInt("crazy", 0) >= 50)
        {
            madman.Achive();
        }

    }, delegate ()
    {
        madman.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_10_name"));
        madman.EditMessage(string.Format((string)MultyLanguageSystem.GetLanguageItem("ach_10_desc"), 50, (50 - PlayerPrefs.GetInt("crazy"))));


        if (!madman.achived)
        {
            GamePlayDirector.gamePlayDirector.onRightAnswer += delegate
            {
                // Only right answers with lastScoreQualityLevel 0 add to the crazy counter, yet
                // the check runs after every right answer; 50 such answers reach the threshold.
                if (GamePlayDirector.gamePlayDirector.lastScoreQualityLevel == 0)
                {
                    PlayerPrefs.SetInt("crazy", PlayerPrefs.GetInt("crazy", 0) + 1);
                }

                madman.CheckCondition();
            };

        }

    }, true, GetSprite("madman"));

	public static Achievement wizard = new Achievement ("Wizard", "wizard", "Use 100 skills", delegate() {
        wizard.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_11_name"));
        // skills_used counts down: it reads 100 when unset and drops by one per skill use, so the
        // message shows uses left, for example 70 after 30 skills, and the award comes at 0 or
        // below.
        wizard.EditMessage (string.Format ((string)MultyLanguageSystem.GetLanguageItem ("ach_11_desc"), 100, PlayerPrefs.GetInt ("skills_used", 100)));
        if (!wizard.achived && PlayerPrefs.GetInt ("skills_used", 100) <= 0) {			
			wizard.Achive ();
		}
	},delegate() {
        wizard.EditName((string)MultyLanguageSystem.GetLanguageItem("ach_11_name"));
        wizard.EditMessage (string.Format ((string)MultyLanguageSystem.GetLanguageItem ("ach_11_desc"), 100, PlayerPrefs.GetInt ("skills_used", 100)));
		if (!wizard.achived) {
			SkillsManager.OnSkillUsed += delegate(string arg1, int arg2, int arg3) {
				PlayerPrefs.SetInt ("skills_used", PlayerPrefs.GetInt ("skills_used", 100) - 1);
				wizard.CheckCondition ();
			};
		}
	}, true, GetSprite ("wizard"));



	/// <summary>
	/// Builds a new array on each call, holding all twelve fields in a fixed order.
	/// </summary>
	public Achievement [] GetAchivments()
	{
		return new Achievement [] 
		{
            tutorial_completed,
			score_50,
			score_100,
			score_200,
			first_present,
			the_king,
			pro_player,
            doors_master,
            presents_waiter,
            social_guy,
            madman,
            wizard
		};
	}

	/// <summary>
	/// These cache fields take no initializer: static initializers run in textual order, so one
	/// here would run after the Achievement fields above, whose GetSprite calls have already filled
	/// the cache, and reset it.
	/// </summary>
	private static Dictionary<string,Sprite> spirtes;
	private static Sprite[] all_sprites_raw;
	public static Sprite GetSprite(string key)
	{
		if (all_sprites_raw == null) 
		{
			// The null test on all_sprites_raw guards a one-time load of every sprite under
			// Resources/Achievements/img; spirtes is filled in the same step, so both are set
			// together.
			all_sprites_raw = Resources.LoadAll<Sprite> ("Achievements/img");

			spirtes = new Dictionary<string, Sprite> ();
			foreach(var a in all_sprites_raw)
			{
				// Dictionary.Add throws if two loaded sprites share a name.
				spirtes.Add(a.name,a);
			}

		}

		Sprite temp;
		// An unknown key yields null, so an achievement whose image is missing gets a null sprite.
		return spirtes.TryGetValue (key, out temp) ? temp : null;
	}
}
