using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ButtonIconVotation : MonoBehaviour {

    [SerializeField]
    Sprite m_spriteLoading;

    
    public string id
    {
        get
        {
            return m_id;
        }
    }

    [SerializeField]
    UnityEngine.UI.Image image;

    [SerializeField]
    GameObject m_glowIcon;

    [SerializeField]
    UnityEngine.UI.Button button;

    private int _position;

    public int position
    {
        get
        {
            return _position;
        }

        set
        {
            _position = value;
        }
    }

    Coroutine m_coroutine;

    float m_speedRotation=60f;

    string m_id = string.Empty;


    void Awake()
    {
        m_coroutine=StartCoroutine(WaitLoadingImage());
    }

    public void SetSprite(string id, Sprite sprite)
    {
        StopCoroutine(m_coroutine);
        image.transform.localRotation = Quaternion.identity;

        if (m_glowIcon != null)
        {
            m_glowIcon.SetActive(true);
        }
        

        button.interactable=true;
        image.sprite = sprite;
        m_id = id;
    }

    IEnumerator WaitLoadingImage()
    {
        image.sprite = m_spriteLoading;
        if (m_glowIcon != null)
        {
            m_glowIcon.SetActive(false);
        }
        
        button.interactable = false;
        while (true)
        {
           
            image.transform.Rotate(0, 0, m_speedRotation * Time.deltaTime);
            yield return null;
        }
    }

    public void AddListener(UnityEngine.Events.UnityAction callback)
    {
        button.onClick.AddListener(callback);
    }
}

public class GUIIconVotation : GUIVotation
{
    [SerializeField]
    Transform[] m_pivots4Icons;
    [SerializeField]
    Transform[] m_pivots3Icons;
    [SerializeField]
    Transform[] m_pivots2Icons;
    protected override Transform[] InitPositions(int quantityOptions)
    {
        if (quantityOptions == 2)
        {
            return m_pivots2Icons;
        }else if (quantityOptions == 3)
        {
            return m_pivots3Icons;
        }
        else if (quantityOptions == 4)
        {
            return m_pivots4Icons;
        }
        return new Transform[0];
    }
}

public class GUIScreenVotationHorizontal : GUIVotation
{
    [SerializeField]
    Transform[] m_pivots3Icons;
    [SerializeField]
    Transform[] m_pivots2Icons;
    protected override Transform[] InitPositions(int quantityOptions)
    {
        if (quantityOptions == 3)
        {
            return m_pivots3Icons;
        }
        else if (quantityOptions == 2)
        {
            return m_pivots2Icons;
        }
        return new Transform[0];
    }
}

public class GUIScreenVotationVertical : GUIVotation
{
    [SerializeField]
    Transform[] m_pivots4Icons;
    [SerializeField]
    Transform[] m_pivots3Icons;
    [SerializeField]
    Transform[] m_pivots2Icons;

    protected override Transform[] InitPositions(int quantityOptions)
    {
        if (quantityOptions == 4)
        {
            return m_pivots4Icons;
        }else if (quantityOptions == 3)
        {
            return m_pivots3Icons;
        }
        else if (quantityOptions == 2)
        {
            return m_pivots2Icons;
        }
        return new Transform[0];
    }
}
