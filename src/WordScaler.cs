/*
 * Shrinks a TextMesh's character size when new text is longer than the text it started with, using
 * values captured in Awake.
 */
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


    public void ResizeText(string text)
    {
        float characterSize = defaultCharacterSize;

        if(text.Length > defaultText.Length)
        {
            // E.g. a default text of 4 characters, size 1 and m_factor 1: an 8-character string
            // gets size 1 * (4/8 * 1) = 0.5.
            characterSize = defaultCharacterSize * ( (float)defaultText.Length / (float)text.Length * m_factor );
        }
        else
        {
            characterSize = defaultCharacterSize;
        }

        myTextMesh.text = text;
        myTextMesh.characterSize = characterSize;
    }

} 
