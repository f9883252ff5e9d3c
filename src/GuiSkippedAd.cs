using UnityEngine;

/// <summary>
/// Script que representa un popup de que no se pudo mostrar el vídeo. Informa al usuario con un mensaje y un botón de confirmar.
/// </summary>
public class GuiSkippedAd : MonoBehaviour
{

    System.Action m_closeCallback;    

    /// <summary>
    ///  Se llama a este metodo para lanzar una accion al cerrar el popup.
    /// </summary>
    /// <param name="callback">Acción que se ejecuta al cerrar.</param>
    public void AddCloseCallback(System.Action callback)
    {
        m_closeCallback = callback;
    }

    /// <summary>
    ///  Mete la funcionalidad de cerrar en el botón de escape.
    /// </summary>
	public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            AcceptButton();
        }
    }

    /// <summary>
    /// Listener del botón de cerrar.
    /// </summary>
	public void AcceptButton()
    {
		JPAnalyticsController.Instance.ButtonPress("SkippedAd_Accept");

		if(m_closeCallback != null)
			m_closeCallback();

        Destroy(gameObject);
    }
    

}
