/*
 * Drives the social screen: a ranking tab filled with friends' scores, a gift tab filled from the
 * gift list kept in Configuration, and buttons for invites, sending gifts, the menu and play.
 * Start places the panel in front of the camera named Gui Camera, opens the gift tab when gifts
 * exist, and logs in if needed. LoginCallBack then loads scores and gifts, and rows are filled in
 * later as profile names and pictures arrive. Touch input is read only while _waitingFacebookLogin
 * is false, and taps become raycasts against a button layer and a gift-row layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlbeTix.Facebook;


public class GuiFacebook : MonoBehaviour {

	/// <summary>
	/// Layer for buttons hit by taps; _layerMasked is tested separately, and only gift rows respond
	/// there.
	/// </summary>
	[SerializeField]
	LayerMask _layer;
    [SerializeField]
    LayerMask _layerMasked;
    /// <summary>
    /// Turned off while a popup or message GUI is on screen, and back on when a popup closes.
    /// </summary>
    [SerializeField]
    GameObject _depthMaskCamera;


    [SerializeField]
    GameObject btn_Invitar;
    [SerializeField]
    GameObject btn_sendGift;
	[SerializeField]
	GameObject btn_Menu;
	[SerializeField]
	GameObject btn_Play;
    [SerializeField]
    GameObject btn_TabRanking;
    [SerializeField]
    GameObject btn_TabGift;


    [SerializeField]
    GameObject TabRanking;
    [SerializeField]
    GameObject TabGift;
    [SerializeField]
    GameObject FrmAddFriends;

    [SerializeField]
    GameObject FrmInviteUnavailable;
    [SerializeField]
    GameObject FrmSendGiftUnavailable;
    [SerializeField]
    GameObject btnOKInviteUnavailable;
    [SerializeField]
    GameObject btnOKSendGiftUnavailable;

    Camera _camera;

    Drag _DragRanking;
    Drag _DragGift;

    /// <summary>
    /// Points at the container whose tab is visible; SetDragLimit and GetDragState act only on that
    /// one.
    /// </summary>
    Transform _activeContainer;
    [SerializeField]
    Transform _rankingContainer;
    [SerializeField]
    Transform _giftContainer;
    [SerializeField]
    GameObject _rankingItemPrefab;
    [SerializeField]
    GameObject _giftItemPrefab;

    /// <summary>
    /// Number of rows created in each list; it sets the next row's vertical offset and the drag
    /// limit.
    /// </summary>
    int _rankingIndex = 0;
    int _giftIndex = 0;

	Score _score;
    Gift _gift;

    /// <summary>
    /// Blocks all input in Update while a login, invite or gift-send flow is open.
    /// </summary>
    bool _waitingFacebookLogin;
    /// <summary>
    /// True while profile data for rows is still outstanding; IsWaiting combines this with
    /// _waitingGifts.
    /// </summary>
    bool _waitingRanking;
    bool _waitingGifts;

    List<FBRankingItem> _rankingList = new List<FBRankingItem>();
    List<FBGiftItem> _giftList = new List<FBGiftItem>();

    /// <summary>
    /// Set by the first Menu or Play, so a second tap cannot request another scene change.
    /// </summary>
    bool deActived = false;
	// Use this for initialization
	void Start () {

        // If several cameras share the name Gui Camera, the last one found wins; the next line
        // requires at least one to exist.
        foreach (Camera cam in Camera.allCameras)
        {
            if (cam.name == "Gui Camera") _camera = cam;
        }
        // Places the panel 10 units in front of the camera along world z.
        transform.position = (new Vector3(_camera.transform.position.x, _camera.transform.position.y, _camera.transform.position.z + 10));

        // Picks the starting tab from the stored gift count before login, so an existing gift list
        // opens the gift tab.
        if (Game.Instance.FacebookManager.getGiftQuantity() == 0) ShowRanking();
        else ShowGift();


        // Set before Login so touches are ignored until LoginCallBack clears it; when a session
        // already exists the callback runs synchronously.
        _waitingFacebookLogin = true;
        if (!Game.Instance.FacebookManager.IsLoggedIn)
        {
            Game.Instance.FacebookManager.Login(LoginCallBack);
        }
        else
        {
            LoginCallBack(true);
        }

        // The templates are hidden so they stay out of view; each clone is explicitly activated
        // when its row is added.
        _rankingItemPrefab.SetActive(false);

        deActivateFrmInvite();
        deActivateFrmSendGift();
        _giftItemPrefab.SetActive(false);
    }

    /// <summary>
    /// The right limit grows with rows beyond four: up to 4 rows gives 2.5, and 7 rows gives 2.5 +
    /// 3 × 1.2 = 6.1. Only the visible container's limit changes; the other keeps its old value
    /// until its tab is shown.
    /// </summary>
    void SetDragLimit()
    {
        _DragGift = _giftContainer.gameObject.GetComponent<Drag>();
        _DragRanking = _rankingContainer.gameObject.GetComponent<Drag>();

        float limit = 0f;
        if (_activeContainer.Equals(_rankingContainer))
        {
            if (_rankingIndex <= 4) limit = 2.5f;
            else limit = 2.5f + ((_rankingIndex - 4) * 1.2f);
            _DragRanking.LimitRight = limit;
        }
        else if (_activeContainer.Equals(_giftContainer))
        {
            if (_giftIndex <= 4) limit = 2.5f;
            else limit = 2.5f + ((_giftIndex - 4) * 1.2f);
            _DragGift.LimitRight = limit;
        }


    }

    /// <summary>
    /// Returns false when no container is active; used so that releasing a touch at the end of a
    /// drag does not count as a tap.
    /// </summary>
    bool GetDragState()
    {
        bool dragging = false;
        if (_activeContainer != null)
        {
            if (_activeContainer.Equals(_rankingContainer)) dragging = _DragRanking.isDragging();
            else if (_activeContainer.Equals(_giftContainer)) dragging = _DragGift.isDragging();
        }
        return dragging;
    }

	// Update is called once per frame
	void Update () {
        if (!_waitingFacebookLogin)
        {
            leerTouch();
        }
    }

	#region INPUT
	/// <summary>
	/// Escape closes the invite popup first, then the gift popup, and goes to the menu only when
	/// neither is open.
	/// </summary>
	void leerTouch(){
		if(Input.GetKeyDown(KeyCode.Escape))
		{
            if (FrmInviteUnavailable.activeSelf)
            {
                deActivateFrmInvite();
            }
            else if (FrmSendGiftUnavailable.activeSelf)
            {
                deActivateFrmSendGift();
            }
            else
            {
                this.Menu();
            }
		}
		
		// Began and Moved go to empty handlers, so every action fires on touch release.
		foreach(Touch touch in Input.touches)
		{
            Vector3 position = Vector3.zero;
            position.x = touch.position.x;
            position.y = touch.position.y;


            if (touch.phase == TouchPhase.Ended) // povisional
            {
                OnPointerEnded(position);
            }
            else if (touch.phase == TouchPhase.Began) // povisional
            {
                OnPointerBegan(position);
            }
            else if (touch.phase == TouchPhase.Moved) // provisional
            {
                OnPointerMove(position);
            }

		}
	}
	
    void OnPointerMove(Vector3 position)
    {
      
    }


    void OnPointerBegan(Vector3 position)
    {
        
    }
    /// <summary>
    /// Runs two independent raycasts up to 20 units: buttons on _layer, then gift rows on
    /// _layerMasked, so one tap can trigger both. A hit object equals at most one button field, so
    /// the if chain acts like a switch.
    /// </summary>
    void OnPointerEnded(Vector3 position)
    {

        if (!GetDragState())
        {
            RaycastHit hit;
            hit = new RaycastHit();

            if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layer))
            {

                GameObject go = hit.transform.gameObject;

                if (go == btn_Invitar) Invite();
                if (go == btn_Menu) Menu();
                if (go == btn_Play) Play();
                if (go == btn_TabGift) ShowGift();
                if (go == btn_TabRanking) ShowRanking();
                if (go == btn_sendGift) SendGifts();

                if (go == btnOKSendGiftUnavailable) deActivateFrmSendGift();
                if (go == btnOKInviteUnavailable) deActivateFrmInvite();
            }
            hit = new RaycastHit();
            if (Physics.Raycast(_camera.ScreenPointToRay(position), out hit, 20, _layerMasked))
            {
                GameObject go = hit.transform.gameObject;
                FBGiftItem GiftItem = go.GetComponent<FBGiftItem>();
                // Tapping a gift row claims it immediately, with no confirmation step.
                if (GiftItem != null) AcceptGift(GiftItem);

            }
        }
    }

    /// <summary>
    /// Each popup toggles the depth-mask camera opposite to itself: popup shown means camera off,
    /// popup closed means camera on.
    /// </summary>
    void activateFrmInvite()
    {
        FrmInviteUnavailable.SetActive(true);
        _depthMaskCamera.SetActive(false);
    }

    void deActivateFrmInvite()
    {
        FrmInviteUnavailable.SetActive(false);
        _depthMaskCamera.SetActive(true);
    }

    void activateFrmSendGift()
    {
        FrmSendGiftUnavailable.SetActive(true);
        _depthMaskCamera.SetActive(false);
    }

    void deActivateFrmSendGift()
    {
        FrmSendGiftUnavailable.SetActive(false);
        _depthMaskCamera.SetActive(true);
    }

	
    #endregion
	
	void Menu(){
        if (!deActived)
        {
            deActived = true;
            Game.Instance.setMainMenu();
        }
	}
	void Play(){
        if (!deActived)
        {
            deActived = true;
            Game.Instance.setInitGame();
        }
	}

	#region INVITE
	/// <summary>
	/// When Configuration allows inviting, input is blocked until InvitarCallBack runs; otherwise
	/// the unavailable popup is shown instead.
	/// </summary>
	void Invite(){
		if(Configuration.Instance.getShowFacebookInvite())
		{
            _waitingFacebookLogin = true;
			Game.Instance.FacebookManager.InviteFriends(InvitarCallBack);
		}
		else
		{
            activateFrmInvite();
		}
	}
	/// <summary>
	/// Re-enables input and opens a result GUI with Failed set when no friend was invited. The
	/// depth-mask camera stays off here, and ActivateDepthCamera is the public way to turn it back
	/// on.
	/// </summary>
	void InvitarCallBack(bool invited){
        _waitingFacebookLogin = false;
        _depthMaskCamera.SetActive(false);
		GuiFacebookSharedSuccess _fbMessage = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
        _fbMessage.Failed = !invited;
        _fbMessage.Invite = true;
	}
    #endregion

    /// <summary>
    /// Switching tabs also recomputes the drag limit for the list that becomes visible.
    /// </summary>
    void ShowGift()
    {
        TabGift.gameObject.SetActive(true);
        TabRanking.gameObject.SetActive(false);

        _activeContainer = _giftContainer;

        SetDragLimit();
    }
    void ShowRanking()
    {
        TabGift.gameObject.SetActive(false);
        TabRanking.gameObject.SetActive(true);

        _activeContainer = _rankingContainer;

        SetDragLimit();

    }

    #region MANAGE_FACEBOOK
    /// <summary>
    /// Input is unblocked whether or not login succeeded. Friend scores are requested and stored
    /// gifts listed only on success, so a failed login leaves both lists empty.
    /// </summary>
    void LoginCallBack(bool logged)
    {
        _waitingFacebookLogin = false;
        
        if (logged)
        {
            this._score = new Score();
            _waitingRanking = true;
            _score.ReadFriendScoreList(FB.AppId, ReadFriendScoreListCallback);



            ReadAllAcceptedGift();
        }

    }

    #region MANAGE FACEBOOK RANKING
    /// <summary>
    /// _waitingRanking stays true only when rows await profiles; an empty result clears it and
    /// leaves FrmAddFriends visible. Each score adds a row at once, then a profile read fills in
    /// the name and an 85×85 picture. A missing picture still marks the row updated by passing a
    /// null texture.
    /// </summary>
    void ReadFriendScoreListCallback(Score[] scores)
    {
        _waitingRanking = scores.Length > 0;
        if (scores.Length > 0)
        {
            FrmAddFriends.SetActive(false);
        }

        foreach (var score in scores)
        {
            AddRankingItem(score);

            var query = new ProfileQuery(score.userId).FirstName().LastName().Picture(85, 85);
            Profile profile = new Profile(score.userId);
            profile.Read(query, (p) =>
            {
                UpdateRankingItem(p.userId, p.fullName);
                if (p.picture != null)
                {
                    StartCoroutine(p.picture.DownloadAsyncCoroutine(p.picture.source, (picture) =>
                    {
                        UpdateRankingItem(picture.from, picture.texture);
                    }));
                }
                else UpdateRankingItem(p.userId, (Texture2D)null);

            });
        }
    }

    /// <summary>
    /// Rows stack 1.2 units below the container origin per index, so index 2 sits 2.4 units down.
    /// Puesto shows the 1-based rank in the order the scores arrived.
    /// </summary>
    void AddRankingItem(Score pScore)
    {
        float itemSeparation = 1.2f;

        GameObject go = Instantiate(_rankingItemPrefab, _rankingContainer.transform.position + (Vector3.down * itemSeparation * _rankingIndex), Quaternion.identity);

        go.transform.parent = _rankingContainer.transform;
        go.SetActive(true);

        FBRankingItem item = go.GetComponent<FBRankingItem>();
        item.Puesto = (_rankingIndex + 1).ToString();
        item.UserID = (pScore.userId);
        item.Score = (pScore.score.ToString());


        _rankingList.Add(item);
        _rankingIndex++;

        SetDragLimit();
    }
    /// <summary>
    /// Sets the name on every row with that user id but does not mark rows updated; only the
    /// picture overload does that.
    /// </summary>
    void UpdateRankingItem(string id, string nombre)
    {
        foreach (FBRankingItem item in _rankingList)
        {
            if (item.UserID == id)
            {
                item.Nombre = nombre;
            }

        }
    }
    /// <summary>
    /// Marks matching rows updated even when pPicture is null, and clears _waitingRanking once
    /// every row has been updated.
    /// </summary>
    void UpdateRankingItem(string id, Texture2D pPicture)
    {
        bool all = true;
        Debug.Log(" UpdateRankingItem imagen");
        foreach (FBRankingItem item in _rankingList)
        {
            if (item.UserID == id)
            {
                if (pPicture != null) item.Picture.sprite = Sprite.Create(pPicture, new Rect(0, 0, pPicture.width, pPicture.height), Vector2.one * 0.5f);
                item.Updated = true;
            }
            if (!item.Updated) all = false;
        }
        this._waitingRanking = !all;
    }
    #endregion

    #region MANAGE FACEBOOK GIFT
    /// <summary>
    /// Each stored dictionary is parsed back into an sFacebookGift: id and stk are parsed as ints
    /// from their string form, and obj selects the surprise type. An obj that matches none of the
    /// three cases leaves surprise unassigned by the switch. A profile read then fills in the
    /// sender's name.
    /// </summary>
    void ReadAllAcceptedGift()
    {
        Debug.Log("ReadAllAcceptedGift()");

        //NO recogemos del facebook! ahora lo que se hace es leerlos de la nube.
        // No se necesita llamar a facebook, no se esta limitando cada cuanto se pueden pedir la lista de regalos
        //Se lee de la nube que es el archivo donde esta los regalos validos


        List<object> List = Configuration.Instance.getGiftData();
        Debug.Log(List.Count + " gifts available");

        // _waitingGifts is set only when gifts exist, so an empty list does not hold IsWaiting.
        if (List.Count > 0)
        {
            FrmAddFriends.SetActive(false);
            _waitingGifts = true;
        }

        foreach (var item in List)
        {
            Dictionary<string, object> g = (Dictionary<string, object>)item;

            sFacebookGift Gift;
            Gift = new sFacebookGift();

            // int.Parse throws on non-numeric text, which would end the loop before the remaining
            // gifts are added.
            Gift.id = int.Parse(g["id"].ToString());
            Gift.stock = int.Parse(g["stk"].ToString());
            Gift.userId = g["user"].ToString();

            switch (g["obj"].ToString())
            {
                case "YOUR_BOARDS_OG_OBJECT_ID": Gift.surprise = eSurpriseType.boards1; break;
                case "YOUR_KEYS_OG_OBJECT_ID": Gift.surprise = eSurpriseType.keys1; break;
                case "YOUR_COINS_OG_OBJECT_ID": Gift.surprise = eSurpriseType.coins1; break;
            }

            //añadir al componente
            AddGiftItem(Gift);
            //sacar nombre
            var query = new ProfileQuery(Gift.userId).FirstName().LastName();
            Profile profile = new Profile(Gift.userId);
            profile.Read(query, (p) =>
            {
                UpdateGiftItem(p.userId, p.fullName);
            });

        }

        //no se borra de la nube aqui, ya que la aceptacion se ejecta, se borra  cuando se ejecuta, esto es para que puedas recoger el objeto aun que la aceptacion se falle
    }

    /// <summary>
    /// Uses the same 1.2 spacing as ranking rows. TargetPos records the row's starting local y,
    /// which AcceptGift shifts when a row above it is removed.
    /// </summary>
    void AddGiftItem(sFacebookGift pGift)
    {
        Debug.Log(" AddGiftItem() "+pGift.id +" "+pGift.surprise.ToString());
        float itemSeparation = 1.2f;

        GameObject go = Instantiate(_giftItemPrefab, _giftContainer.transform.position + (Vector3.down * itemSeparation * _giftIndex), Quaternion.identity);

        go.transform.parent = _giftContainer.transform;
        go.SetActive(true);

        FBGiftItem item = go.GetComponent<FBGiftItem> ();
        item.Gift = pGift;
        
        item.TargetPos = go.transform.localPosition.y;
        _giftList.Add(item);
        _giftIndex++;

        SetDragLimit();
    }

    /// <summary>
    /// Unlike ranking rows, a name alone marks a gift row updated; several gifts from one sender
    /// are all updated by one profile read.
    /// </summary>
    void UpdateGiftItem(string id, string nombre)
    {
        bool all = true;
        Debug.Log(" UpdateGiftItem() " + id);
        foreach (FBGiftItem item in _giftList)
        {
            if (item.Gift.userId == id)
            {
                item.Nombre = nombre;
                item.Updated = true;
            }
            if (!item.Updated) all = false;
        }
        this._waitingGifts = !all;
    }
    /// <summary>
    /// Adds the gift's stock to the matching store item, saves the store and flags a pending sync,
    /// then removes the entry with the same id from Configuration's list and finally removes the
    /// row.
    /// </summary>
    void AcceptGift(FBGiftItem item)
    {
        Debug.Log("AcceptGift() " + item.Gift.id+" "+item.Gift.surprise.ToString());

        switch (item.Gift.surprise)
        {
            case eSurpriseType.boards1:    MyStore.Instance.FindProduct("boards").stock += item.Gift.stock; break;
            case eSurpriseType.coins1:     MyStore.Instance.FindCoin().stock               += item.Gift.stock; break;
            case eSurpriseType.keys1:      MyStore.Instance.FindProduct("keys").stock   += item.Gift.stock; break;
        }
        //Guardar el resultado! y ahora que mueva el item e indique que esta completado 
        MyStore.Instance.Save();
        Configuration.Instance.setSaveSyncPending(); // para indicar que puede haver cambios y se desea que se sincronice

        // Quitamos el item
        int Quitar = -1;
        int index = 0;

        List<object> List = Configuration.Instance.getGiftData();
        // If ids repeat, only the last matching entry is removed.
        foreach (Dictionary<string, object> iterator in List)
        {
            if (item.Gift.id == int.Parse(iterator["id"].ToString()))
            {
                Quitar = index;
            }
            index++;
        }


        if (Quitar != -1)
        {
            List.RemoveAt(Quitar);
            Debug.Log(List.Count + " gifts left");
            Configuration.Instance.setGiftData(List);
        }




        //Movemos todos los items por debajo de la posición del item
        bool SetMove = false;
        float Pos = 0;
        float Aux = 0;
        Quitar = -1;
        index = 0;

        foreach (FBGiftItem i in _giftList)
        {
            if (i.gameObject == item.gameObject)
            {
                SetMove = true;
                Pos = i.TargetPos;

                Quitar = index;
            }
            if (SetMove)
            {

                Aux = i.TargetPos;
                i.TargetPos = Pos;
                Pos = Aux;
            }
            index++;
        }



        //Quitamos el elemento de la lista
        if (Quitar != -1)
        {
            // Decrementing _giftIndex makes the next added row and the drag limit use the new
            // count.
            _giftList.RemoveAt(Quitar);
            _giftIndex--;
            Destroy(item.gameObject);
            SetDragLimit();
        }
    }

    /// <summary>
    /// Opens the send-gift GUI with SendGiftsCallback as its CallBack and blocks input until that
    /// callback runs; when sending is not allowed, the unavailable popup is shown instead.
    /// </summary>
    void SendGifts()
    {
        if (Configuration.Instance.getShowFacebookSendGift())
        {
            _waitingFacebookLogin = true;
            GuiFacebookSendGift _fbMessage = Game.Instance.addGui("GuiFacebookSendGift").GetComponent<GuiFacebookSendGift>();
            _fbMessage.NoGameOver = true;
            _fbMessage.CallBack = SendGiftsCallback;
            _depthMaskCamera.SetActive(false);
        }
        else
        {
            activateFrmSendGift();
        }
    }

    /// <summary>
    /// Shows the result GUI with Failed set when nothing was sent, then re-enables input.
    /// </summary>
    void SendGiftsCallback(bool sent)
    {
        _depthMaskCamera.SetActive(false);
        GuiFacebookSharedSuccess _fbMessage = Game.Instance.addGui("GuiFacebookSharedSuccess").GetComponent<GuiFacebookSharedSuccess>();
        _fbMessage.Failed = !sent;
        _fbMessage.SendGift = true;
        _waitingFacebookLogin = false;
    }

    #endregion
    #endregion

    public void ActivateDepthCamera()
    {
        _depthMaskCamera.SetActive(true);
    }

    /// <summary>
    /// Moves the panel 100 units behind the camera along world z and destroys it only after
    /// IsWaiting turns false, checked every half second.
    /// </summary>
    public void DestroyWhenUpdated()
    {
        transform.position = _camera.transform.position - (Vector3.forward * 100f);
        _depthMaskCamera.SetActive(false);
        StartCoroutine(DestroyThis());
    }

    IEnumerator DestroyThis()
    {
        while (IsWaiting())
        {
            yield return new WaitForSeconds(.5f);
        }
        Destroy(this.gameObject);
    }


    /// <summary>
    /// True while ranking pictures or gift sender names are still pending.
    /// </summary>
    public bool IsWaiting()
    {
        return _waitingGifts || _waitingRanking;
    }
}
