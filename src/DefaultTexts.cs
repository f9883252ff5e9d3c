/*
 * Supplies the game's UI strings in English, Spanish, Portuguese or Russian from hard-coded
 * key/value tables held in static fields. At startup a caller runs loadTextsByLang. It reads the
 * 'defaultLanguage' preference into _lang and fills only the matching dictionary. Later,
 * getTextValue picks that same dictionary by _lang, looks up a key in it, and falls back to "-".
 * The two calls must happen in that order, because _lang and the dictionaries are shared static
 * state. loadEnglishTexts is a separate path: it writes a smaller set of English strings into
 * PlayerPrefs instead of into a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class derives from MonoBehaviour, but every member is static. The tables are therefore
/// shared by all instances and reachable without any component, and they persist across scene loads
/// for as long as the static state lives.
/// </summary>
public class DefaultTexts : MonoBehaviour
{
    /// <summary>
    /// There is one table per supported language, and all use the same key identifiers. Each table
    /// stays null until loadTextsByLang selects its language. Only one table is built per call, so
    /// the others stay null or keep whatever an earlier call put there.
    /// </summary>
    public static Dictionary<string,string> _dLangEN;
    public static Dictionary<string,string> _dLangES;
    public static Dictionary<string,string> _dLangPT;
    public static Dictionary<string,string> _dLangRU;

    /// <summary>
    /// Holds the code of the active table, copied from the 'defaultLanguage' preference. It starts
    /// empty, and getTextValue uses it to choose a dictionary. While it is empty, or holds any code
    /// other than en, es, pt or ru, every lookup yields "-".
    /// </summary>
    public static string _lang = string.Empty;

    /// <summary>
    /// Must run before getTextValue, because it sets _lang and builds the dictionary that the
    /// lookup reads. Calling it again is allowed, since each case creates a fresh dictionary before
    /// filling it; refilling an already filled one would make the first Add throw ArgumentException
    /// on a duplicate key. Example: preference 'es' gives _lang = "es" and a new _dLangES holding
    /// the Spanish entries, while _dLangEN is left as it was.
    /// </summary>
    public static void loadTextsByLang()
    {
        // GetString returns the supplied default when the key is absent. A player who never picked
        // a language therefore gets an empty _lang, and no table is loaded.
        _lang = PlayerPrefs.GetString("defaultLanguage",string.Empty);
        // Matching is exact and case-sensitive, and there is no default branch. 'EN' or 'en-US'
        // falls through every case, leaving all dictionaries as they were while _lang keeps the
        // unmatched code.
        switch (_lang)
        {
            case "en":
                // The dictionary has to exist before loadENtexts runs, because that method only
                // calls Add on the field and would throw NullReferenceException on null.
                _dLangEN = new Dictionary<string,string>();
                loadENtexts();    
                break;
            case "es":
                _dLangES = new Dictionary<string,string>();
                loadEStexts();   
                break;
            case "pt":
                _dLangPT = new Dictionary<string,string>();
                loadPTtexts();   
                break;
            case "ru":
                _dLangRU = new Dictionary<string,string>();
                loadRUtexts();   
                break;
        }

    }
    #region LoadTexts

    /// <summary>
    /// Fills _dLangEN with the English strings. The caller must have assigned an empty dictionary
    /// first, as loadTextsByLang does. Dictionary.Add rejects duplicates, so each key may appear
    /// only once here. A new key must also be added to the other three loaders, or getTextValue
    /// returns "-" for it in those languages.
    /// </summary>
    public static void loadENtexts()
    {
        // Example: with _lang "en", getTextValue("share_title") returns 'SHARE'.
        _dLangEN.Add("share_title","SHARE");
        _dLangEN.Add("share_message","Hey! I am playing Bus Rush. Come play with me!");
        // Longer prompts are stored as two keys, one per line of text. Each language breaks the
        // sentence at its own point; the Spanish pair, for instance, splits after 'nuevo' rather
        // than after 'share'.
        _dLangEN.Add("share1character_text","Would you like to share");
        _dLangEN.Add("share2character_text","your new character in Facebook?");
        _dLangEN.Add("share1score_text","Would you like to share");
        _dLangEN.Add("share2score_text","your highscore in Facebook?");
        _dLangEN.Add("avatar_text","Avatar");
        _dLangEN.Add("ruby_text","Ruby");
        _dLangEN.Add("board_text","Board");
        _dLangEN.Add("board_description_text","Increased Board duration");
        // The four nocoins keys form one prompt: two lines of text plus YES and NO labels.
        _dLangEN.Add("yesnocoins_text","YES");
        _dLangEN.Add("nonocoins_text","NO");
        _dLangEN.Add("line1nocoins_text","You dont have enough coins");
        _dLangEN.Add("line2nocoins_text","Would you like to go to the store?");
        _dLangEN.Add("congratulations_text","Congratulations!");
        _dLangEN.Add("accept_text","Accept");
        _dLangEN.Add("todaygift_text","TODAY!");
        _dLangEN.Add("acceptgift_text","Accept Gift");
        _dLangEN.Add("daygift_text","DAY");
        _dLangEN.Add("tutorialleft_text","Drag to go left");
        _dLangEN.Add("tutorialright_text","Drag to go right");
        _dLangEN.Add("tutorialup_text","Drag to jump");
        _dLangEN.Add("tutorialdown_text","Drag to slide");
        // The double-tap hint is split across tutorialtap1_text and tutorialtap2_text. The
        // PlayerPrefs path below instead uses the single key tutorialtap_text.
        _dLangEN.Add("tutorialtap1_text","double tap");
        _dLangEN.Add("tutorialtap2_text","to activate hoverboard");
        _dLangEN.Add("tutorialfinish_text","finish");
        _dLangEN.Add("button_play","Tap to play!");
        _dLangEN.Add("sound_text","Sound");
        _dLangEN.Add("settingstittle_text","SETTINGS");
        // Each table names its own language in that language. language_text therefore shows the
        // active language's name, for example 'Español' when _lang is "es".
        _dLangEN.Add("language_text","English");
        _dLangEN.Add("boards_text","Boards");
        _dLangEN.Add("highscore_text","NEW HIGH SCORE!");
        _dLangEN.Add("select_text","Select");
        _dLangEN.Add("selected_text","Selected");
        _dLangEN.Add("unlock_text","CHARACTER REQUIRED");
        _dLangEN.Add("store_text","Store");
        _dLangEN.Add("upgrades_text","Upgrades");
        _dLangEN.Add("jetpack_text","Jetpack");
        _dLangEN.Add("shoes_text","Super shoes");
        _dLangEN.Add("multiplier_text","Multiplier");
        _dLangEN.Add("magnet_text","Coin magnet");
        _dLangEN.Add("jetpack_description_text","Increased Jetpack duration");
        _dLangEN.Add("shoes_description_text","Increased Super Shoes duration");
        _dLangEN.Add("multiplier_description_text","Higher Multiplier");
        _dLangEN.Add("magnet_description_text","Increased Magnet duration");
        _dLangEN.Add("any_purchase_text","Any purchase removes ads!");
        _dLangEN.Add("unlockall_text","UNLOCK ALL");
        _dLangEN.Add("removeads_text","REMOVE ADS");
        _dLangEN.Add("pause_text","PAUSE");
        _dLangEN.Add("gameover_text","GAME OVER!");
        _dLangEN.Add("saveme_text","SAVE ME!");
        _dLangEN.Add("score_text","SCORE");
        _dLangEN.Add("taptoopen_text","Tap to open!");
        _dLangEN.Add("taptocontinue_text","Tap to continue!");
        _dLangEN.Add("youunlock1_text","YOU UNLOCKED A");
        _dLangEN.Add("youunlock2_text","NEW CHARACTER!");
        _dLangEN.Add("invitar_text", "INVITE FRIENDS!");
        _dLangEN.Add("ranking_text", "RANKING");
        _dLangEN.Add("gift_text", "GIFT");
        _dLangEN.Add("sendgift_text", "SEND GIFT");
        // 'acept_text' and 'accept_text' are distinct keys with different values ('ACCEPT' versus
        // 'Accept'), as are 'congratulations' and 'congratulations_text'. A caller gets the value
        // whose exact key it passes.
        _dLangEN.Add("acept_text", "ACCEPT");
        _dLangEN.Add("conect_facebook", "LOGIN TO FACEBOOK");
        _dLangEN.Add("sendGift_line1","Would you like to");
        _dLangEN.Add("sendGift_line2","send");
        // The amounts 5 and 2000 are written into the text itself. Any change in those amounts has
        // to be made in each of the four loaders.
        _dLangEN.Add("sendGift_line2_boards","5 Boards?");
        _dLangEN.Add("sendGift_line2_rubies","5 Rubies?");
        _dLangEN.Add("sendGift_line2_coins","2000 Coins?");
        _dLangEN.Add("congratulations","Congratulations!");
        _dLangEN.Add("facebookCharacterUnlockedLine1","New character unlocked");
        _dLangEN.Add("facebookCharacterUnlockedLine2","Thanks for logging in!");
        _dLangEN.Add("facebookgiftLine1","Log in and get this");
        _dLangEN.Add("facebookgiftLine2","special character");
        _dLangEN.Add("addfriends","Add friends");
        _dLangEN.Add("android_shares_string","Hey! I am playing Bus Rush. Grab your board and lets run!");
        // {0} is a composite-format slot. Passed through string.Format with a score of 1500, this
        // reads 'Check out my new score: 1500 points'. getTextValue returns the value unformatted,
        // so the placeholder must survive in every translation.
        _dLangEN.Add("facebook_share_string","Check out my new score: {0} points");
        _dLangEN.Add("facebook_share_character_string","I have purchased a new character");
        _dLangEN.Add("facebook_share_score_string","Check out my new high score: {0} points");
        _dLangEN.Add("facebookshare_successful1","Share successful");
        _dLangEN.Add("facebookshare_successful2","Thanks for sharing");
        _dLangEN.Add("facebookshare_failed1","Share failed.");
        // This value is a single space rather than an empty string. Lookup returns " " for this
        // key, not "-" and not an empty value.
        _dLangEN.Add("facebookshare_failed2"," ");
        _dLangEN.Add("facebookshare_failed3","Connection failed");
        _dLangEN.Add("purchase_failed","Purchase failed");
        _dLangEN.Add("purchase_successful","Purchase successful");
        _dLangEN.Add("facebook_invite_title","Invite");
        _dLangEN.Add("facebook_invite_message","Hey! I am playing Bus Rush. Come play with me!");
        _dLangEN.Add("facebook_sendgift_title","Gifts");
        _dLangEN.Add("facebook_sendgift_message","There is a gift for you!");
        // The 'unavailable' messages also come as line-1 and line-2 keys. The send-gift pair at
        // the end of each loader mirrors this invite pair.
        _dLangEN.Add("facebook_invite_unavailable1","Please wait before");
        _dLangEN.Add("facebook_invite_unavailable2","inviting new friends");
        _dLangEN.Add("restore_transactions","Restore Transactions");
        _dLangEN.Add("restore_transactions_success","Transactions restored");
        _dLangEN.Add("restore_transactions_failed","Request failed");
        _dLangEN.Add("facebook_sendgift_success1","Gift sent");
        _dLangEN.Add("facebook_sendgift_success2","Thanks for sending a gift");
        _dLangEN.Add("facebook_sendgift_failed1","Gift failed");
        _dLangEN.Add("facebook_sendgift_failed2","Try again later");
        _dLangEN.Add("facebook_invite_success1","Invite successful");
        _dLangEN.Add("facebook_invite_success2","Thanks for inviting");
        _dLangEN.Add("facebook_invite_failed1","Invite failed");
        _dLangEN.Add("facebook_invite_failed2","Try again later");
        _dLangEN.Add("saving","Saving");
        _dLangEN.Add("facebook_sendgift_unavailable1","Please wait before");
        _dLangEN.Add("facebook_sendgift_unavailable2","sending more gifts");

    }
    /// <summary>
    /// Spanish counterpart of loadENtexts. It uses the same keys and has the same precondition:
    /// _dLangES must already hold an empty dictionary.
    /// </summary>
    public static void loadEStexts()
    {
        _dLangES.Add("share_title","COMPARTIR");
        _dLangES.Add("share_message","¡Hey!¡Ven y juega Bus Rush!");
        _dLangES.Add("share1character_text","Quieres compartir tu nuevo");
        _dLangES.Add("share2character_text","personaje en Facebook?");
        _dLangES.Add("share1score_text","Quieres compartir");
        _dLangES.Add("share2score_text","tu puntaje en Facebook?");
        _dLangES.Add("avatar_text","Avatar");
        _dLangES.Add("ruby_text","Rubi");
        _dLangES.Add("board_text","Tabla");
        _dLangES.Add("board_description_text","Duración incrementada");
        _dLangES.Add("yesnocoins_text","SI");
        _dLangES.Add("nonocoins_text","NO");
        _dLangES.Add("line1nocoins_text","No tienes suficientes monedas");
        _dLangES.Add("line2nocoins_text","¿Quieres ir a la tienda?");
        _dLangES.Add("congratulations_text","¡Enhorabuena!");
        _dLangES.Add("accept_text","Aceptar");
        _dLangES.Add("todaygift_text","HOY!");
        _dLangES.Add("acceptgift_text","Aceptar Regalo");
        _dLangES.Add("daygift_text","DIA");
        _dLangES.Add("tutorialleft_text","Arrastra para moverte a la izquierda");
        _dLangES.Add("tutorialright_text","Arrastra para moverte a la derecha");
        _dLangES.Add("tutorialup_text","Arrastra para saltar");
        _dLangES.Add("tutorialdown_text","Arrastra para deslizarse");
        _dLangES.Add("tutorialtap1_text","Toca dos veces");
        _dLangES.Add("tutorialtap2_text","para activar la tabla");
        _dLangES.Add("tutorialfinish_text","Tutorial Completo");
        _dLangES.Add("button_play","¡Jugar!");
        _dLangES.Add("sound_text","Sonido");
        _dLangES.Add("settingstittle_text","CONFIGURACION");
        _dLangES.Add("language_text","Español");
        _dLangES.Add("boards_text","Tablas");
        _dLangES.Add("highscore_text","NUEVO RECORD!");
        _dLangES.Add("select_text","Seleccionar");
        _dLangES.Add("selected_text","Seleccionado");
        _dLangES.Add("unlock_text","NECESITA PERSONAJE");
        _dLangES.Add("store_text","Tienda");
        _dLangES.Add("upgrades_text","Mejoras");
        _dLangES.Add("jetpack_text","Jetpack");
        _dLangES.Add("shoes_text","Super tenis");
        _dLangES.Add("multiplier_text","Multiplicador");
        _dLangES.Add("magnet_text","Imán");
        _dLangES.Add("jetpack_description_text","Duración incrementada");
        _dLangES.Add("shoes_description_text","Duración incrementada");
        _dLangES.Add("multiplier_description_text","Multiplicador más alto");
        _dLangES.Add("magnet_description_text","Duración incrementada");
        _dLangES.Add("any_purchase_text","! Cualquier compra quita los ads.");
        _dLangES.Add("unlockall_text","DESBLOQUEAR TODO");
        _dLangES.Add("removeads_text","QUITAR ADS");
        _dLangES.Add("pause_text","PAUSA");
        _dLangES.Add("gameover_text","FIN DEL JUEGO!");
        _dLangES.Add("saveme_text","REVIVIR!");
        _dLangES.Add("score_text","PUNTUACION");
        _dLangES.Add("taptoopen_text","¡Abrir!");
        _dLangES.Add("taptocontinue_text","¡Continuar!");
        _dLangES.Add("youunlock1_text","¡HAS DESBLOQUEADO UN");
        _dLangES.Add("youunlock2_text","NUEVO PERSONAJE!");
        _dLangES.Add("invitar_text", "INVITAR AMIGOS!");
        _dLangES.Add("ranking_text", "RANKING");
        _dLangES.Add("gift_text", "REGALO");
        _dLangES.Add("sendgift_text", "ENVIAR REGALO");
        _dLangES.Add("acept_text", "ACEPTAR");
        _dLangES.Add("conect_facebook", "ENTRAR A FACEBOOK");
        _dLangES.Add("sendGift_line1","¿Te gustaría");
        _dLangES.Add("sendGift_line2","enviar");
        _dLangES.Add("sendGift_line2_boards","5 Tablas?");
        _dLangES.Add("sendGift_line2_rubies","5 Rubíes?");
        _dLangES.Add("sendGift_line2_coins","2000 Monedas?");
        _dLangES.Add("congratulations","Enhorabuena!");
        _dLangES.Add("facebookCharacterUnlockedLine1","Nuevo personaje desbloqueado");
        _dLangES.Add("facebookCharacterUnlockedLine2","Gracias por entrar!");
        _dLangES.Add("facebookgiftLine1","Entra y consigue este");
        _dLangES.Add("facebookgiftLine2","personaje especial");
        _dLangES.Add("addfriends","Agregar amigos");
        _dLangES.Add("android_shares_string","Estoy jugando Bus Rush. Agarra tu tabla y corramos juntos!");
        // Keeps the {0} slot of the English entry, so the same formatting call works when the
        // Spanish table is active.
        _dLangES.Add("facebook_share_string","Mira mi nuevo puntaje: {0} puntos");
        _dLangES.Add("facebook_share_character_string","Compré un nuevo personaje");
        _dLangES.Add("facebook_share_score_string","Mira mi nuevo record: {0} puntos");
        _dLangES.Add("facebookshare_successful1","Has compartido!");
        _dLangES.Add("facebookshare_successful2","Gracias por compartir.");
        _dLangES.Add("facebookshare_failed1","Imposible compartir.");
        _dLangES.Add("facebookshare_failed2"," ");
        _dLangES.Add("facebookshare_failed3","Conexión fallida.");
        _dLangES.Add("purchase_failed","Compra fallida");
        _dLangES.Add("purchase_successful","Compra exitosa");
        _dLangES.Add("facebook_invite_title","Invitar");
        _dLangES.Add("facebook_invite_message","¡Hey!¡Ven y juega Bus Rush!");
        _dLangES.Add("facebook_sendgift_title","Regalos");
        _dLangES.Add("facebook_sendgift_message","¡Hay un regalo esperandote!");
        _dLangES.Add("facebook_invite_unavailable1","Por favor espera para");
        _dLangES.Add("facebook_invite_unavailable2","invitar más amigos");
        _dLangES.Add("restore_transactions","Restablecer transacciones");
        _dLangES.Add("restore_transactions_success","Transacciones restablecidas");
        _dLangES.Add("restore_transactions_failed","Pedido fallido");
        _dLangES.Add("facebook_sendgift_success1","Regalo enviado");
        _dLangES.Add("facebook_sendgift_success2","Gracias");
        _dLangES.Add("facebook_sendgift_failed1","Fallo el envio");
        _dLangES.Add("facebook_sendgift_failed2","Inténtelo más tarde");
        _dLangES.Add("facebook_invite_success1","Invitación exitosa");
        _dLangES.Add("facebook_invite_success2","Gracias por invitar");
        _dLangES.Add("facebook_invite_failed1","Fallo invitación");
        _dLangES.Add("facebook_invite_failed2","Inténtelo más tarde");
        _dLangES.Add("saving","Guardando");
        _dLangES.Add("facebook_sendgift_unavailable1","Por favor espera para");
        _dLangES.Add("facebook_sendgift_unavailable2","enviar más regalos");
        
    }
    /// <summary>
    /// Portuguese table for _dLangPT, with the same key set and the same precondition as the other
    /// loaders.
    /// </summary>
    public static void loadPTtexts()
    {
        _dLangPT.Add("share_title","COMPARTILHAR");
        _dLangPT.Add("share_message","Hey! Estou jogando Bus Rush. Venha jogar comigo!");
        _dLangPT.Add("share1character_text","Você gostaria de compartilhar");
        _dLangPT.Add("share2character_text","seu novo personagem no Facebook?");
        _dLangPT.Add("share1score_text","Você gostaria de compartilhar");
        _dLangPT.Add("share2score_text","sua maior pontuação no Facebook?");
        _dLangPT.Add("avatar_text","Avatar");
        _dLangPT.Add("ruby_text","Rubi");
        _dLangPT.Add("board_text","Prancha");
        _dLangPT.Add("board_description_text","Aumentado a duração da Prancha");
        _dLangPT.Add("yesnocoins_text","SIM");
        _dLangPT.Add("nonocoins_text","NÃO");
        _dLangPT.Add("line1nocoins_text","Você não tem moedas suficiente");
        _dLangPT.Add("line2nocoins_text","Você gostaria de ir para a loja?");
        _dLangPT.Add("congratulations_text","Parabéns!");
        _dLangPT.Add("accept_text","Aceitar");
        _dLangPT.Add("todaygift_text","HOJE!");
        _dLangPT.Add("acceptgift_text","Aceitar presente");
        _dLangPT.Add("daygift_text","DIA");
        // The embedded \n splits the instruction into two lines inside one value, unlike the
        // two-key split used elsewhere. The other languages keep these four tutorial hints on a
        // single line.
        _dLangPT.Add("tutorialleft_text","Arraste para ir\n para esquerda");
        _dLangPT.Add("tutorialright_text","Arraste para ir\n para direita");
        _dLangPT.Add("tutorialup_text","Arraste para cima\n para pular");
        _dLangPT.Add("tutorialdown_text","Arraste para baixo\n para deslizar");
        _dLangPT.Add("tutorialtap1_text","Toque duas vezes");
        _dLangPT.Add("tutorialtap2_text","para ativar o Hoverboard");
        _dLangPT.Add("tutorialfinish_text","Fim");
        _dLangPT.Add("button_play","Toque para jogar!");
        _dLangPT.Add("sound_text","Som");
        // Insertion order has no effect on dictionary lookup. language_text coming before
        // settingstittle_text here, unlike in the other loaders, changes nothing.
        _dLangPT.Add("language_text","Português");
        _dLangPT.Add("settingstittle_text","SETTINGS");
        _dLangPT.Add("boards_text","Pranchas");
        _dLangPT.Add("highscore_text","Maior pontuação!");
        _dLangPT.Add("select_text","Selecionar");
        _dLangPT.Add("selected_text","Selecionado");
        _dLangPT.Add("unlock_text","Personagem requerido");
        _dLangPT.Add("store_text","Loja");
        _dLangPT.Add("upgrades_text","Melhorias");
        _dLangPT.Add("jetpack_text","Jetpack");
        _dLangPT.Add("shoes_text","Tenis sônicos");
        _dLangPT.Add("multiplier_text","Multiplayer");
        _dLangPT.Add("magnet_text","Imã de moedas");
        _dLangPT.Add("jetpack_description_text","Aumente a duração do Jetpack");
        _dLangPT.Add("shoes_description_text","Aumentando a duração dos Tenis sônicos");
        _dLangPT.Add("multiplier_description_text","Maior multiplicador");
        _dLangPT.Add("magnet_description_text","Aumentado a duração do Imã");
        _dLangPT.Add("any_purchase_text","! Qualquer compra remove anúncios.");
        _dLangPT.Add("unlockall_text","DESBLOQUEAR TUDO");
        _dLangPT.Add("removeads_text","REMOVER ANÚNCIOS");
        _dLangPT.Add("pause_text","PAUSA");
        _dLangPT.Add("gameover_text","GAME OVER!");
        _dLangPT.Add("saveme_text","SALVE ME!");
        _dLangPT.Add("score_text","PLACAR");
        _dLangPT.Add("taptoopen_text","Abrir!");
        _dLangPT.Add("taptocontinue_text","Continuar!");
        _dLangPT.Add("youunlock1_text","VOCÊ DESTRAVOU UM");
        _dLangPT.Add("youunlock2_text","NOVO PERSONAGEM!");
        _dLangPT.Add("invitar_text", "Convidar amigos!");
        _dLangPT.Add("ranking_text", "RANKING");
        _dLangPT.Add("gift_text", "Presente");
        _dLangPT.Add("sendgift_text", "Enviar presente");
        _dLangPT.Add("acept_text", "ACEITAR");
        _dLangPT.Add("conect_facebook", "Entre para FACEBOOK");
        _dLangPT.Add("sendGift_line1","Gostaria de enviar");
        _dLangPT.Add("sendGift_line2","enviar");
        _dLangPT.Add("sendGift_line2_boards","5 Prancha?");
        _dLangPT.Add("sendGift_line2_rubies","5 Rubi?");
        _dLangPT.Add("sendGift_line2_coins","2000 moedas?");
        _dLangPT.Add("congratulations","Parabéns!");
        _dLangPT.Add("facebookCharacterUnlockedLine1","Novo personagem desbloqueado");
        _dLangPT.Add("facebookCharacterUnlockedLine2","Obrigado por fazer o login!");
        _dLangPT.Add("facebookgiftLine1","Entre e obter este");
        _dLangPT.Add("facebookgiftLine2","carácter especial");
        _dLangPT.Add("addfriends","Adicionar amigos");
        _dLangPT.Add("android_shares_string","Hey! Estou jogando Bus Rush. Venha jogar comigo!");
        // Carries the {0} slot like the English and Spanish entries, so one formatting call serves
        // every language.
        _dLangPT.Add("facebook_share_string","Confira o meu novo pontuação: {0} pontos");
        _dLangPT.Add("facebook_share_character_string","Eu comprei um novo personagem");
        _dLangPT.Add("facebook_share_score_string","Confira o meu novo pontuação elevada: {0} pontos");
        _dLangPT.Add("facebookshare_successful1","Compartilhar sucesso");
        _dLangPT.Add("facebookshare_successful2","Obrigado por compartilhar");
        _dLangPT.Add("facebookshare_failed1","Compartilhar falhou");
        _dLangPT.Add("facebookshare_failed2"," ");
        _dLangPT.Add("facebookshare_failed3","Falha na conexão");
        _dLangPT.Add("purchase_failed","Compra falhou");
        _dLangPT.Add("purchase_successful","Compra bem sucedida");
        _dLangPT.Add("facebook_invite_title","Convidar");
        _dLangPT.Add("facebook_invite_message","Hey! Estou jogando Bus Rush. Venha jogar comigo!");
        _dLangPT.Add("facebook_sendgift_title","Presente");
        _dLangPT.Add("facebook_sendgift_message","Há um presente para você!");
        _dLangPT.Add("facebook_invite_unavailable1","Aguarde antes de");
        _dLangPT.Add("facebook_invite_unavailable2","convidar mais amigos");
        _dLangPT.Add("restore_transactions","Restaurar Transações");
        _dLangPT.Add("restore_transactions_success","Transações restaurado");
        _dLangPT.Add("restore_transactions_failed","Solicitação falhou");
        _dLangPT.Add("facebook_sendgift_success1","Presente enviado");
        _dLangPT.Add("facebook_sendgift_success2","Obrigado");
        _dLangPT.Add("facebook_sendgift_failed1","Presente falhou");
        _dLangPT.Add("facebook_sendgift_failed2","Tente mais tarde");
        _dLangPT.Add("facebook_invite_success1","Convide sucesso");
        _dLangPT.Add("facebook_invite_success2","Obrigado pelo convite");
        _dLangPT.Add("facebook_invite_failed1","Convide falhou");
        _dLangPT.Add("facebook_invite_failed2","Tente mais tarde");
        _dLangPT.Add("saving","Preservação");
        _dLangPT.Add("facebook_sendgift_unavailable1","Aguarde antes de");
        _dLangPT.Add("facebook_sendgift_unavailable2","enviar mais presentes");

    }
    /// <summary>
    /// Russian table for _dLangRU, filled with the same keys and under the same precondition as the
    /// other three loaders.
    /// </summary>
    public static void loadRUtexts()
    {
        _dLangRU.Add("share_title","Поделиться");
        _dLangRU.Add("share_message","Привет! Я играю в Βus Rush. Поиграй со мной!");
        _dLangRU.Add("share1character_text","Хочешь поделиться");
        _dLangRU.Add("share2character_text","новым персонажем в Facebook?");
        _dLangRU.Add("share1score_text","Хочешь поделиться");
        _dLangRU.Add("share2score_text","рекордом в Facebook?");
        _dLangRU.Add("avatar_text","Аватар");
        _dLangRU.Add("ruby_text","Рубин");
        _dLangRU.Add("board_text","Скейтборд");
        _dLangRU.Add("board_description_text","Продлить действие скейтборда");
        _dLangRU.Add("yesnocoins_text","ДА");
        _dLangRU.Add("nonocoins_text","НЕТ");
        _dLangRU.Add("line1nocoins_text","Недостаточно монет");
        _dLangRU.Add("line2nocoins_text","Перейти в магазин?");
        _dLangRU.Add("congratulations_text","Поздравляем!");
        _dLangRU.Add("accept_text","Принять");
        _dLangRU.Add("todaygift_text","СЕГОДНЯ!");
        _dLangRU.Add("acceptgift_text","Принять подарок");
        _dLangRU.Add("daygift_text","ДЕНЬ");
        _dLangRU.Add("tutorialleft_text","Потяни, чтобы пойти влево");
        _dLangRU.Add("tutorialright_text","Потяни, чтобы идти вправо");
        _dLangRU.Add("tutorialup_text","Потяни вверх для прыжка");
        _dLangRU.Add("tutorialdown_text","Потяни вниз, чтобы ползти");
        _dLangRU.Add("tutorialtap1_text","Двойное нажатие");
        _dLangRU.Add("tutorialtap2_text","активирует скейтборд");
        _dLangRU.Add("tutorialfinish_text","Обучение окончено!");
        _dLangRU.Add("button_play","Нажми, чтобы играть!");
        _dLangRU.Add("sound_text","Звук");
        _dLangRU.Add("language_text","русский");
        _dLangRU.Add("settingstittle_text","НАСТРОЙКИ");
        _dLangRU.Add("boards_text","Скейтборды");
        _dLangRU.Add("highscore_text","НОВЫЙ РЕКОРД!");
        _dLangRU.Add("select_text","Выбрать");
        _dLangRU.Add("selected_text","Выбранный");
        _dLangRU.Add("unlock_text","ВЫБРАТЬ ПЕРСОНАЖ");
        _dLangRU.Add("store_text","Магазин");
        _dLangRU.Add("upgrades_text","Улучшения");
        _dLangRU.Add("jetpack_text","Ранец");
        _dLangRU.Add("shoes_text","Супер-кеды");
        _dLangRU.Add("multiplier_text","Множитель");
        _dLangRU.Add("magnet_text","Магнит");
        _dLangRU.Add("jetpack_description_text","Продлить действие ранца");
        _dLangRU.Add("shoes_description_text","Продлить действие супер-кед");
        _dLangRU.Add("multiplier_description_text","Продлить действие множителя");
        _dLangRU.Add("magnet_description_text","Продлить действие магнита");
        _dLangRU.Add("any_purchase_text","Любая покупка убирает рекламу");
        _dLangRU.Add("unlockall_text","РАЗБЛОКИРОВАТЬ ВСЁ");
        _dLangRU.Add("removeads_text","УБРАТЬ РЕКЛАМУ");
        _dLangRU.Add("pause_text","ПАУЗА");
        _dLangRU.Add("gameover_text","КОНЕЦ ИГРЫ!");
        _dLangRU.Add("saveme_text","СПАСИ!");
        _dLangRU.Add("score_text","СЧЁТ");
        _dLangRU.Add("taptoopen_text","Открыть!");
        _dLangRU.Add("taptocontinue_text","Продолжить!");
        _dLangRU.Add("youunlock1_text","ВЫ ОТКРЫЛИ");
        _dLangRU.Add("youunlock2_text","НОВЫЙ ПЕРСОНАЖ!");
        _dLangRU.Add("invitar_text", "Пригласить друзей!");
        _dLangRU.Add("ranking_text", "РЕЙТИНГ");
        _dLangRU.Add("gift_text", "ПОДАРОК");
        _dLangRU.Add("sendgift_text", "Сделать подарок");
        _dLangRU.Add("acept_text", "Принять");
        _dLangRU.Add("conect_facebook", "Войти в Facebook");
        _dLangRU.Add("sendGift_line1","Хочешь");
        _dLangRU.Add("sendGift_line2","послать");
        _dLangRU.Add("sendGift_line2_boards","5 скейтбордов?");
        _dLangRU.Add("sendGift_line2_rubies","5 рубинов?");
        _dLangRU.Add("sendGift_line2_coins","2000 монет?");
        _dLangRU.Add("congratulations","Поздравляем!");
        _dLangRU.Add("facebookCharacterUnlockedLine1","Открыт новый персонаж");
        _dLangRU.Add("facebookCharacterUnlockedLine2","Спасибо за регистрацию!");
        _dLangRU.Add("facebookgiftLine1","Войти и получить это");
        _dLangRU.Add("facebookgiftLine2","особый персонаж");
        _dLangRU.Add("addfriends","Добавить друзей");
        _dLangRU.Add("android_shares_string","Привет! Я играю в Βus Rush. Бери скейтборд и побежали!");
        // The words around {0} are fixed text, so the formatted number is the only part of this
        // value that varies.
        _dLangRU.Add("facebook_share_string","Проверить счёт: {0} очки");
        _dLangRU.Add("facebook_share_character_string","Я приобрел новый персонаж");
        _dLangRU.Add("facebook_share_score_string","Проверить новый рекорд: {0} очки");
        _dLangRU.Add("facebookshare_successful1","Вы успешно поделились");
        _dLangRU.Add("facebookshare_successful2","Спасибо, что поделились");
        _dLangRU.Add("facebookshare_failed1","Поделиться не удалось");
        _dLangRU.Add("facebookshare_failed2"," ");
        _dLangRU.Add("facebookshare_failed3","Соединение прервано ");
        _dLangRU.Add("purchase_failed","Покупка не удалась");
        _dLangRU.Add("purchase_successful","Покупка удалась");
        _dLangRU.Add("facebook_invite_title","ПРИГЛАШАЕМ");
        _dLangRU.Add("facebook_invite_message","Привет! Я играю в Βus Rush. Поиграй со мной!");
        _dLangRU.Add("facebook_sendgift_title","ПОДАРОК");
        _dLangRU.Add("facebook_sendgift_message","Существуетподарок для вас !");
        _dLangRU.Add("facebook_invite_unavailable1","пожалуйста, подождите");
        _dLangRU.Add("facebook_invite_unavailable2","чтобы пригласить друзей");
        _dLangRU.Add("restore_transactions","Восстановление Сделки");
        _dLangRU.Add("restore_transactions_success","Операции восстановления");
        _dLangRU.Add("restore_transactions_failed","Запрос не удалось");
        _dLangRU.Add("facebook_sendgift_success1","Подарок отправлено");
        _dLangRU.Add("facebook_sendgift_success2","Cпасибо");
        _dLangRU.Add("facebook_sendgift_failed1","Подарок не удалось");
        _dLangRU.Add("facebook_sendgift_failed2","Попробуйте позже");
        _dLangRU.Add("facebook_invite_success1","Пригласить успешным");
        _dLangRU.Add("facebook_invite_success2","Спасибо за приглашение.");
        _dLangRU.Add("facebook_invite_failed1","Пригласить не удалось");
        _dLangRU.Add("facebook_invite_failed2","Попробуйте позже");
        _dLangRU.Add("saving","экономия");
        _dLangRU.Add("facebook_sendgift_unavailable1","пожалуйста, подождите");
        _dLangRU.Add("facebook_sendgift_unavailable2","отправка больше подарков");
        
    }


    #endregion LoadTexts
    #region LoadTextsByValue

    /// <summary>
    /// Returns the text stored under aValue in the table that _lang selects. Key comparison uses
    /// the dictionary's default ordinal, case-sensitive comparer. A key absent from that table, or
    /// an empty or unknown _lang, gives "-", so a missing string shows as a dash instead of an
    /// exception. Example: with _lang "pt", 'store_text' yields 'Loja', but 'tutorialtap_text'
    /// yields "-", because only the PlayerPrefs path uses that key. A null aValue makes ContainsKey
    /// throw ArgumentNullException whenever a table is active.
    /// </summary>
    public static string getTextValue(string aValue)
    {
        // Reads _lang again instead of recording which table was built, so it relies on
        // loadTextsByLang having set _lang and the matching dictionary together. _lang is public;
        // setting it elsewhere to a code whose table was never built would reach ContainsKey on a
        // null field.
        switch (_lang)
        {
            case "en":
                // Checking ContainsKey before the indexer avoids the KeyNotFoundException the
                // indexer throws for a missing key. On a miss, break drops to the shared fallback
                // below.
                if(_dLangEN.ContainsKey(aValue))
                {
                    return _dLangEN[aValue];
                }
                break;
            case "es":
                if (_dLangES.ContainsKey(aValue))
                {
                    return _dLangES[aValue];
                }
                break;
            case "pt":
                if (_dLangPT.ContainsKey(aValue))
                {
                    return _dLangPT[aValue];
                }
                break;
            case "ru":
                if (_dLangRU.ContainsKey(aValue))
                {
                    return _dLangRU[aValue];
                }
                break;

        }
        // Single fallback for every miss: an unknown language, an unloaded language or a missing
        // key.
        return "-";
    }
    #endregion

    #region LoadTexts

    /// <summary>
    /// Writes English strings straight into PlayerPrefs, one preference per key, instead of into
    /// _dLangEN. getTextValue never reads them, so they are reachable only through
    /// PlayerPrefs.GetString. The set is smaller than loadENtexts, and some values differ in
    /// wording or casing, for example 'Share' here versus 'SHARE' there. SetString overwrites any
    /// earlier value, so repeated calls just rewrite the same entries. Unity persists them on
    /// PlayerPrefs.Save or on a normal exit.
    /// </summary>
    public static void loadEnglishTexts()
    {
        // These preference keys reuse the dictionary key names, so a caller can ask for the same
        // identifier from either store. They live alongside other preferences such as
        // 'defaultLanguage'.
        PlayerPrefs.SetString("share_title","Share");
        PlayerPrefs.SetString("share_message","Hey! I am playing Bus Rush. Come play with me!");
        PlayerPrefs.SetString("ruby_text","Ruby");
        PlayerPrefs.SetString("board_text","Board");
        PlayerPrefs.SetString("board_description_text","Increased Board duration");
        PlayerPrefs.SetString("yesnocoins_text","YES");
        PlayerPrefs.SetString("nonocoins_text","NO");
        PlayerPrefs.SetString("line1nocoins_text","You dont have enough coins");
        PlayerPrefs.SetString("line2nocoins_text","Would you like to go to the store?");
        PlayerPrefs.SetString("congratulations_text","Congratulations");
        PlayerPrefs.SetString("accept_text","Accept");
        PlayerPrefs.SetString("todaygift_text","TODAY!");
        PlayerPrefs.SetString("acceptgift_text","Accept Gift");
        PlayerPrefs.SetString("daygift_text","DAY");
        PlayerPrefs.SetString("tutorialleft_text","Drag to go left");
        PlayerPrefs.SetString("tutorialright_text","Drag to go right");
        PlayerPrefs.SetString("tutorialup_text","Drag to jump");
        PlayerPrefs.SetString("tutorialdown_text","Drag to slide");
        // One combined key holds the whole double-tap hint here, where the dictionary loaders use
        // tutorialtap1_text and tutorialtap2_text. A caller reading from PlayerPrefs must use this
        // name.
        PlayerPrefs.SetString("tutorialtap_text","double tap to activate hoverboard");
        PlayerPrefs.SetString("tutorialfinish_text","finish");
        PlayerPrefs.SetString("button_play","Tap to play!");
        PlayerPrefs.SetString("sound_text","Sound");
        PlayerPrefs.SetString("settingstittle_text","SETTINGS");
        PlayerPrefs.SetString("language_text","English");
        PlayerPrefs.SetString("boards_text","Boards");
        PlayerPrefs.SetString("highscore_text","NEW HIGH SCORE!");
        PlayerPrefs.SetString("select_text","Select");
        PlayerPrefs.SetString("selected_text","Selected");
        PlayerPrefs.SetString("unlock_text","CHARACTER REQUERIDED");
        PlayerPrefs.SetString("store_text","Store");
        PlayerPrefs.SetString("upgrades_text","Upgrades");
        PlayerPrefs.SetString("jetpack_text","Jetpack");
        PlayerPrefs.SetString("shoes_text","Super shoes");
        PlayerPrefs.SetString("multiplier_text","Multiplier");
        PlayerPrefs.SetString("magnet_text","Coin magnet");
        PlayerPrefs.SetString("jetpack_description_text","Increased Jetpack duration");
        PlayerPrefs.SetString("shoes_description_text","Increased Super Shoes duration");
        PlayerPrefs.SetString("multiplier_description_text","Higher Multiplier");
        PlayerPrefs.SetString("magnet_description_text","Increased Magnet duration<");
        // The wording differs from the dictionary's any_purchase_text, so the two stores can show
        // different text for the same key.
        PlayerPrefs.SetString("any_purchase_text","! Any purchase removes ads.");
        PlayerPrefs.SetString("unlockall_text","UNLOCK ALL");
        PlayerPrefs.SetString("removeads_text","REMOVE ADS");
        PlayerPrefs.SetString("pause_text","PAUSE");
        PlayerPrefs.SetString("gameover_text","GAME OVER!");
        PlayerPrefs.SetString("saveme_text","SAVE ME");
        PlayerPrefs.SetString("score_text","SCORE");
        PlayerPrefs.SetString("taptoopen_text","Tap to open!");
        PlayerPrefs.SetString("taptocontinue_text","Tap to continue!");
        PlayerPrefs.SetString("youunlock1_text","YOU UNLOCKED A");
        PlayerPrefs.SetString("youunlock2_text","NEW CHARACTER!");

    }

    #endregion
} 
