/*
 * Wraps social-network actions for the game: login, score sync, feed posts, invites and gifts.
 * Each public action reports its outcome through an optional bool delegate. When
 * FacebookInitialized runs (it is passed to FB.Init in Start), or after a successful Login,
 * FacebookUserConfirmed does the same follow-up: it compares the local best score with the stored
 * one and pulls pending gift and invite requests. Gift requests addressed to the current user
 * become dictionaries appended to the list kept by Configuration, which GuiFacebook and
 * GiftNotifications read, and Configuration.Instance.ReceivingGifts stays raised while that list
 * is rebuilt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using AlbeTix;
using AlbeTix.Facebook;


public class FacebookManager : MonoBehaviour {

	/// <summary>
	/// Every delegate below receives a single bool that is true when the action succeeded, such as
	/// a post published or an invite or gift sent to at least one recipient.
	/// </summary>
	public delegate void InviteDelegate(bool shared);
	public delegate void LoginDelegate(bool logedIn);
	public delegate void PublishDelegate(bool shared);
	public delegate void PostDelegate(bool shared);
	public delegate void SendGiftDelegate(bool sent);

    /// <summary>
    /// Polled by StorageAvailabilityRoutine until its available flag is set, and exposed read-only
    /// through storage.
    /// </summary>
    private AlbeTix.Parse.Parser m_storage;

    public AlbeTix.Parse.Parser storage
    {
        get { return m_storage; }
    }
	
    /// <summary>
    /// Reads FB.IsLoggedIn on every access, so no login state is cached in this class.
    /// </summary>
    public bool IsLoggedIn
	{
        get { return FB.IsLoggedIn; }
    }

    void Start() {
        // FacebookInitialized is passed as the first callback; RequestedUnityHide, the second, has
        // an empty body.
        FB.Init(FacebookInitialized, RequestedUnityHide);
    }
    void OnDestroy() {
    }
    #region FACEBOOK
    void FacebookInitialized() {
        // A session already active at init gets the same follow-up as a fresh login, so scores and
        // gifts sync without the user pressing a login button.
        if (FB.IsLoggedIn)
        {
            FacebookUserConfirmed();
        }
    }
    void RequestedUnityHide(bool isUnityShown) {
    }
    #endregion
    #region STORAGE
    /// <summary>
    /// Checks m_storage.available before each five-second wait, so storage that is already
    /// available proceeds in the coroutine's first step.
    /// </summary>
    IEnumerator StorageAvailabilityRoutine() {
		while (!m_storage.available) {
			yield return new WaitForSeconds(5f);
		}
		StorageInitialized();
	}
    void StorageInitialized() {
        // StorageInitializedCallback is passed so that StorageSyncronized becomes true once
        // Configuration invokes it.
        Configuration.Instance.LoadSyncFacebook(m_storage, StorageInitializedCallback);
    }
	/// <summary>
	/// Stays false until StorageInitializedCallback runs; the public setter lets other code reset
	/// it.
	/// </summary>
	public bool StorageSyncronized { get; set;}
	void StorageInitializedCallback() {
		this.StorageSyncronized = true;
	}
    #endregion
    #region CONFIRMED
    /// <summary>
    /// Rechecks FB.IsLoggedIn because it is reached from FacebookInitialized and from both Login
    /// branches. The score check starts from the locally stored best score, and the three calls are
    /// issued one after another without waiting for each other's results.
    /// </summary>
    void FacebookUserConfirmed() {
        if (FB.IsLoggedIn)
        {
            CheckUserScore(Configuration.Instance.getBestScore());

            ReceiveGiftList();
            ReceiveInviteList();
        }
    }

    void ReceiveInviteList()
    {
        Invite _invite = new Invite();

        // Every returned invite is marked received. The list itself is not stored, so nothing
        // about invites reaches Configuration.
        _invite.ReadAll((invs) =>
        {
            foreach (var inv in invs)
            {
                inv.MarkAsReceived();   // invitación aceptada
            }
        });
    }

    #endregion
    #region LOGIN
	/// <summary>
	/// Three outcomes reach callback: false when FB is not initialized, the FB.IsLoggedIn value
	/// after the login dialog, or the current FB.IsLoggedIn value when a session already exists.
	/// FacebookUserConfirmed runs only when the dialog ended with no error and a live session.
	/// </summary>
	public void Login(LoginDelegate callback) {
        if (FB.IsInitialized)
        {
            if (!FB.IsLoggedIn)
            {
                FB.Login("email,publish_actions,user_friends", (result) =>
                {
                    if (result.Error == null && FB.IsLoggedIn)
                    {
                        FacebookUserConfirmed();
                    }
                    // The callback gets FB.IsLoggedIn rather than the error state, so a result
                    // carrying an error while a session is active still reports true.
                    if (callback != null) callback(FB.IsLoggedIn);
                });
            }
            else
            {
                FacebookUserConfirmed();
                if (callback != null) callback(FB.IsLoggedIn);
            }
        }
        else
        {
            if (callback != null) callback(false);
        }
	}
    #endregion

    
    #region SCORE
    /// <summary>
    /// Publishes pScore for the current user and does nothing when logged out.
    /// </summary>
    void reportScore(int pScore)
    {
        if (FB.IsLoggedIn)
        {
            Score _score = new Score();
            _score.Publish(FB.UserId, pScore);
           
        }
    }

    /// <summary>
    /// Reconciles the local best with the remote score. A null read or a lower remote score
    /// publishes the local value; otherwise the remote score is pushed into Configuration. Example:
    /// local 1200 and remote 900 publishes 1200; local 800 and remote 900 calls
    /// Configuration.reportScore(900). Equal scores take the else branch.
    /// </summary>
    public void CheckUserScore(int pScore)
    {
        int bestScore = pScore;
        Score _score = new Score();
        _score.ReadUserScore(FB.UserId, FB.AppId, (scores) =>
        {
            if (scores != null)
            {
                if (scores.score < bestScore)
                {
                    reportScore(bestScore);
                }
                else
                {
                    Configuration.Instance.reportScore(scores.score);
                }
            }
            else
            {
                reportScore(bestScore);
            }
        });
    }
    #endregion

    #region PUBLISH
    /// <summary>
    /// The picture file name encodes character and skin as two-digit numbers: character 3 with skin
    /// 12 gives highscorech03sk12.jpg. The link comes from IxviRo's fb_share_link property, with a
    /// fixed fallback, and pScore is inserted into the localized text with string.Format.
    /// </summary>
    public void PublishScore(int pScore, eCharacterType pCharacter, eSkinType pSkin, PublishDelegate shared)
    {
        if (FB.IsLoggedIn)
        {
            Feed feedPost = new Feed();

            feedPost.picture = new Picture();
            feedPost.picture.source = "http://belsavex.com/gamesfiles/busrush/facebook/highscorech" + ((int)pCharacter).ToString("D2") + "sk" + ((int)pSkin).ToString("D2") + ".jpg";
            feedPost.link = IxviRo.GetInstance().GetStringProperty("fb_share_link", "https://apps.facebook.com/busrush/?fb_source=feed"); ;
			feedPost.description = string.Format(IxviRo.GetInstance().GetLanguageValue("facebook_share_score_string"),pScore);
            feedPost.caption = "Bush Rush";
            feedPost.Publish((f, postId, success) =>
            {
                // Only a successful score post sets NoShareInGameOver; PublishCharacter and Share
                // leave it untouched.
                if(success){Configuration.Instance.NoShareInGameOver = true;}
                if (shared != null)
                {
                    shared(success); // shared with success
                }
            });
        }
        else
        {
            // When logged out, the delegate is called synchronously with false before this method
            // returns.
            if (shared != null)
            {
                shared(false);
            }
        }
    }
    /// <summary>
    /// Same flow as PublishScore, but it uses the character image (prefix ch instead of
    /// highscorech) and a description with no score inserted.
    /// </summary>
    public void PublishCharacter(eCharacterType pCharacter, eSkinType pSkin, PublishDelegate shared)
    {
        if (FB.IsLoggedIn)
        {
            Feed feedPost = new Feed();
            feedPost.picture = new Picture();
            feedPost.picture.source = "http://belsavex.com/gamesfiles/busrush/facebook/ch" + ((int)pCharacter).ToString("D2") + "sk" + ((int)pSkin).ToString("D2") + ".jpg";
            feedPost.link = IxviRo.GetInstance().GetStringProperty("fb_share_link", "https://apps.facebook.com/busrush/?fb_source=feed"); ;
			feedPost.description = IxviRo.GetInstance().GetLanguageValue("facebook_share_character_string");
            feedPost.caption = "Bush Rush";
            feedPost.Publish((f, postId, success) =>
            {
                if (shared != null)
                {
                    shared(success); // shared with success
                }
            }
            );
        }
        else
        {
            if (shared != null)
            {
                shared(false);
            }
        }
    }
    #endregion

    #region GIFT
    /// <summary>
    /// Maps the surprise type to an object id and quantity: coins1 gives 2000, while boards1 and
    /// keys1 give 5 each. Any other value leaves the id empty and the quantity 0.
    /// </summary>
    public void SendGift(eSurpriseType pSurprise, SendGiftDelegate callback)
    {
        string OGObjectId = string.Empty;
        int Quantity = 0;

        switch (pSurprise)
        {
            case eSurpriseType.coins1:
                OGObjectId = "YOUR_COINS_OG_OBJECT_ID";
                Quantity = 2000;
                break;
            case eSurpriseType.boards1:
                OGObjectId = "YOUR_BOARDS_OG_OBJECT_ID";
                Quantity = 5;
                break;
            case eSurpriseType.keys1:
                OGObjectId = "YOUR_KEYS_OG_OBJECT_ID";
                Quantity = 5;
                break;
        }

        Gift gift = new Gift();
        gift.SendWithSelectorDialog(OGObjectId, Quantity, IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_title"), IxviRo.GetInstance().GetLanguageValue("facebook_sendgift_message"), (request, requestId, recipients) =>
        {
            if (callback != null)
            {
                // Success means at least one recipient was chosen, and resetShowFacebookSendGift
                // is called only in that case.
                callback(recipients.Length > 0);
            }

            if (recipients.Length > 0) Configuration.Instance.resetShowFacebookSendGift();
        });
    }

    /// <summary>
    /// ReceivingGifts stays true from this call until the read callback has rebuilt the list;
    /// GiftNotifications waits on it before showing a count. Each gift whose recipients include
    /// FB.UserId becomes a dictionary with keys id, obj, stk and user, gets an id from
    /// GenerateInternalGiftId, and is marked received. New entries are appended to the stored list
    /// rather than replacing it.
    /// </summary>
    public void ReceiveGiftList()
    {
        Configuration.Instance.ReceivingGifts = true;
        Gift gift = new Gift();
        gift.ReadAll((gifts) =>
        {
            // Loaded once and changed in place; each entry is added before the next id is
            // generated, so every GenerateInternalGiftId call sees the earlier additions.
            List<object> List = Configuration.Instance.getGiftData();

            foreach (var item in gifts)
            {
                foreach (string recip in item.request.recipients)
                {
                    if (recip == FB.UserId)
                    {
                        Dictionary<string, object> Info = new Dictionary<string, object>();

                        Info["id"] = Configuration.Instance.GenerateInternalGiftId(List);
                        Info["obj"] = item.OGObject.objectId;
                        Info["stk"] = item.stock.ToString();
                        Info["user"] = item.request.senderId;

                        List.Add(Info);

                        item.MarkAsReceived();

                        break;// ya que lo hemos leido y marcado como tal salimos del bucle para no procesarlo dos veces
                    }
                }
            }
            // Written back after the loop, so a read with no matching gifts still stores the list
            // unchanged and clears ReceivingGifts.
            Configuration.Instance.setGiftData(List);
            Configuration.Instance.ReceivingGifts = false;
        });
    }
    #endregion
    #region SHARE
    /// <summary>
    /// Identical to PublishScore except for the localized text key and that success does not set
    /// NoShareInGameOver.
    /// </summary>
    public void Share(int pScore, eCharacterType pCharacter, eSkinType pSkin, PostDelegate shared)
    {
        if (FB.IsLoggedIn)
        {
            Feed feedPost = new Feed();
            feedPost.picture = new Picture();
            feedPost.picture.source = "http://belsavex.com/gamesfiles/busrush/facebook/highscorech" + ((int)pCharacter).ToString("D2") + "sk" + ((int)pSkin).ToString("D2") + ".jpg";
            feedPost.link = IxviRo.GetInstance().GetStringProperty("fb_share_link", "https://apps.facebook.com/busrush/?fb_source=feed"); ;
			feedPost.description = string.Format(IxviRo.GetInstance().GetLanguageValue("facebook_share_string"),pScore);
            feedPost.caption = "Bush Rush";
            feedPost.Publish((f, postId, success) =>
            {
                if (shared != null)
                {
                    shared(success); // shared with success
                }
            }
            );
        }
        else
        {
            if (shared != null)
            {
                shared(false);
            }
        }
    }
    #endregion
    #region INVITE
    /// <summary>
    /// Reports true only if at least one friend was picked, and only then calls
    /// resetShowFacebookInvite.
    /// </summary>
    public void InviteFriends(InviteDelegate shared)
    {
        if (FB.IsLoggedIn)
        {
            Invite invite = new Invite();
            invite.SendWithSelectorDialog(IxviRo.GetInstance().GetLanguageValue("facebook_invite_title"), IxviRo.GetInstance().GetLanguageValue("facebook_invite_message"),(request, id, recipients)=>{
			if (shared != null)
                {
                    shared(recipients.Length > 0);
                }
                if (recipients.Length > 0) Configuration.Instance.resetShowFacebookInvite();
            }
            );
        }
        else
        {
            if (shared != null)
            {
                shared(false);
            }
        }
    }
    #endregion


    /// <summary>
    /// Counts stored gift entries in Configuration, not requests on the server; GiftNotifications
    /// and GuiFacebook use it to choose what to show.
    /// </summary>
    public int getGiftQuantity()
    {
        return Configuration.Instance.getGiftData().Count;
    }
}
