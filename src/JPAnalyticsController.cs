/*
 * A singleton that receives analytics events such as levels, items, screens and session calls.
 * Awake keeps the first instance and destroys later copies' GameObjects. Instance stays null until
 * an instance has run Awake.
 */
using UnityEngine;

public class JPAnalyticsController : MonoBehaviour
{
    private static JPAnalyticsController s_instance = null;

    public static JPAnalyticsController Instance
    {
        get
        {
            return s_instance;
        }
    }

    /// <summary>
    /// Only the GameObject of a duplicate is destroyed; s_instance keeps pointing at the first
    /// instance.
    /// </summary>
    void Awake ()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        else
        {
            Destroy (gameObject);
        }
    }
    
    void Update () {
	
	}

    void Start()
    {

    }

    public void SetGPSSpender(int value)
    {


    }

    //Eventos de gasto
    public void ItemBuy(string item, int price)
    {
       
    }

    public void ItemSpend(string id, int quantity)
    {
  
    }

    public void ItemWin(string id, int amount)
    {

    }

    public void ItemEquip(string id)
    {

    }


    public void InAppItemBuy(string id, string price)
    {
        
    }

    public void InAppItemTryBuy(string id, string price)
    {

    }
    //Combat events
    public void LevelStart(string id)
    {
       
    }

    public void LevelDie(string id)
    {
    }

    public void LevelRevive(string reviveType)
    {
    }
 
    /// <summary>
    /// ChinaBonusControl passes its module id here when a bonus is completed, and the same id to
    /// LevelDie when it fails.
    /// </summary>
    public void LevelComplete(string bonusType)
    {

    }

    //Screen tracking
    public void EnterScreen(string name)
    {
        
    }

    public void BackButtonPress()
    {
      
    }

    public void ButtonPress(string buttonName)
    {
       
    }


    public void CheckIfPostedLastSession()
    {
    }

    public void OnPause()
    {
    }

    public void OnResume()
    {
   
    }

    public void EndSession ()
    {
    }

   
}
