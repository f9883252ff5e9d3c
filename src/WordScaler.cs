using UnityEngine;
public class WordScaler : MonoBehaviour
{
	[SerializeField] private float m_factor;
    
    private TextMesh myTextMesh;
    private float defaultCharacterSize;
    private string defaultText;

    void Awake () 
    {
        myTextMesh = gameObject.GetComponent<TextMesh>();
        if(myTextMesh == null)
        {
            Debug.LogError("Este gameobject no tiene Textmesh !");
            return;
        }

        defaultCharacterSize = myTextMesh.characterSize;
        defaultText = myTextMesh.text;
    }


    public void ResizeText(string str2)
    {
        float x = defaultCharacterSize;

        if(str2.Length > defaultText.Length)
        {
            x = defaultCharacterSize * ( (float)defaultText.Length / (float)str2.Length * m_factor );
        }
        else
        {
            x = defaultCharacterSize;
        }

        myTextMesh.text = str2;
        myTextMesh.characterSize = x;
    }

} 
