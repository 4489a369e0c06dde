/// <summary>
/// Every text of the game, one entry per language in the order English, Russian, Spanish (the
/// order of LangSelectMenuScript's buttons). Read as X[GameControllerScript._currentLang].
/// </summary>
public class TalkigsScript
{
    // Menus
    public static string[] GameMenuString = { "Game menu", "Меню игры", "Menú del juego" };
    /// <summary>
    /// With _currentLang 2, PlayGameString[2] gives "Jugar". Every array here needs all three
    /// entries in the same order. A _currentLang outside 0 to 2, or an array missing an entry,
    /// throws IndexOutOfRangeException when read. A new language needs its entry at the same new
    /// index in every array. These are public static fields without readonly, so code anywhere can
    /// swap an entry or a whole array, and every reader then sees that change.
    /// </summary>
    public static string[] PlayGameString = { "Play", "Играть", "Jugar" };
    public static string[] OptionsString = { "Options", "Настройки", "Opciones" };
    public static string[] ExitGameString = { "Exit", "Выход", "Salir" };
    public static string[] MapGameString = { "Map", "Карта", "Mapa" };
    /// <summary>
    /// Holds the same three words as OptionsString but is a separate array, so editing one leaves
    /// the other unchanged.
    /// </summary>
    public static string[] GameMenuOptionsString = { "Options", "Настройки", "Opciones" };
    public static string[] LanguageString = { "Language", "Язык", "Idioma" };
    public static string[] DeleteGameString = { "Delete saved game", "Удалить сохранение", "Borrar partida guardada" };
    public static string[] ReturnString = { "Back", "Назад", "Volver" };
    public static string[] GameLanguageString = { "Game language", "Язык игры", "Idioma del juego" };
    /// <summary>
    /// The language names are translated as well, so they read in the current language. With
    /// _currentLang 1, GameLanguageEngString[1] is the Russian word for English, not "English".
    /// </summary>
    public static string[] GameLanguageEngString = { "English", "Английский", "Inglés" };
    public static string[] GameLanguageRusString = { "Russian", "Русский", "Ruso" };
    public static string[] GameLanguageEspString = { "Spanish", "Испанский", "Español" };
    public static string[] GameShopString = { "Remove ads", "Убрать рекламу", "Quitar anuncios" };
    public static string[] GamePurchasedString = { "purchased", "куплено", "comprado" };
    public static string[] GameRestorePurchasesString = { "Restore purchases", "Восстановить покупки", "Restaurar compras" };
    public static string[] YesString = { "Yes", "Да", "Sí" };
    /// <summary>
    /// "No" is the same in English and Spanish, yet both slots are kept, because lookup is by
    /// position and not by text.
    /// </summary>
    public static string[] NoString = { "No", "Нет", "No" };

    // Yes/no prompts
    public static string[] GasStationAskString = { "Fill up the tank?", "Заправить машину?", "¿Llenar el depósito?" };
    /// <summary>
    /// The Spanish questions open with ¿ and close with ?, and both marks are part of the stored
    /// text.
    /// </summary>
    public static string[] HospitalCureAskString = { "Get treated?", "Вылечиться?", "¿Curarte?" };
    public static string[] PizzaEatAskString = { "Eat a pizza?", "Съесть пиццу?", "¿Comer una pizza?" };

    // Map places
    public static string[] HospitalString = { "Hospital", "Больница", "Hospital" };
    public static string[] PoliceString = { "Police", "Полиция", "Policía" };
    public static string[] PizzaString = { "Pizza", "Пицца", "Pizza" };
    public static string[] HasString = { "Gas station", "Заправка", "Gasolinera" };
    public static string[] YourPositionString = { "You are here", "Вы здесь", "Estás aquí" };
    /// <summary>
    /// NextMissiionString is spelled as it stands. Renaming it means changing every reference too,
    /// since lookup is by field name.
    /// </summary>
    public static string[] NextMissiionString = { "Next mission", "Следующее задание", "Siguiente misión" };
    public static string[] DrugDealerString = { "Drug dealer", "Наркоторговец", "Traficante" };
    public static string[] OfficeString = { "Office", "Офис", "Oficina" };
    public static string[] MarketString = { "Market", "Рынок", "Mercado" };
    public static string[] SupermarketString = { "Supermarket", "Супермаркет", "Supermercado" };
    public static string[] WarehouseString = { "Warehouse", "Склад", "Almacén" };
    public static string[] FactoryString = { "Factory", "Завод", "Fábrica" };
    public static string[] TankString = { "Tank", "Танк", "Tanque" };

    // Messages
    public static string[] HospitalMessage = { "Your health is low. Go to the hospital.", "Мало здоровья. Иди в больницу.", "Tienes poca salud. Ve al hospital." };
    public static string[] GasLowMessage = { "Fuel is low. Go to the gas station.", "Мало бензина. Езжай на заправку.", "Queda poca gasolina. Ve a la gasolinera." };
    public static string[] HelicopterMessage = { "A police helicopter is after you!", "За тобой летит полицейский вертолёт!", "¡Un helicóptero de la policía te persigue!" };
    public static string[] ExitMenuMessage = { "Press the back button to open the menu.", "Нажми кнопку «Назад», чтобы открыть меню.", "Pulsa el botón atrás para abrir el menú." };

    // Mission texts, picked by PlayerScript.SetMessageForMission from the current waypoint
    public static string[] Mission1String = { "Go to the marked point.", "Иди к отмеченной точке.", "Ve al punto marcado." };
    /// <summary>
    /// Mission1String through Mission16String are separate fields, not one array indexed by
    /// waypoint. A new mission text therefore needs a new field and a matching change where these
    /// fields are picked. Renumbering a field would not move it to another waypoint by itself.
    /// </summary>
    public static string[] Mission2String = { "Go to the next marked point.", "Иди к следующей отмеченной точке.", "Ve al siguiente punto marcado." };
    public static string[] Mission3String = { "Go into the house.", "Зайди в дом.", "Entra en la casa." };
    public static string[] Mission4String = { "Go into the marked house and talk.", "Зайди в отмеченный дом и поговори.", "Entra en la casa marcada y habla." };
    public static string[] Mission5String = { "Leave the house.", "Выйди из дома.", "Sal de la casa." };
    public static string[] Mission6String = { "Find the marked house and go in.", "Найди отмеченный дом и зайди.", "Busca la casa marcada y entra." };
    public static string[] Mission7String = { "Go to the marked house for a new job.", "Иди в отмеченный дом за новой работой.", "Ve a la casa marcada por un trabajo nuevo." };
    public static string[] Mission8String = { "Go into the marked house and take the job.", "Зайди в отмеченный дом и возьми задание.", "Entra en la casa marcada y acepta el trabajo." };
    public static string[] Mission9String = { "Drive the car to the marked house.", "Пригони машину к отмеченному дому.", "Lleva el coche a la casa marcada." };
    public static string[] Mission10String = { "Go into the marked house and talk to the man there.", "Зайди в отмеченный дом и поговори с человеком там.", "Entra en la casa marcada y habla con el hombre de allí." };
    public static string[] Mission11String = { "Go into the marked house and report.", "Зайди в отмеченный дом и доложи.", "Entra en la casa marcada e informa." };
    public static string[] Mission12String = { "Go into the marked house and see the boss.", "Зайди в отмеченный дом к боссу.", "Entra en la casa marcada y ve al jefe." };
    public static string[] Mission13String = { "Go into the marked house to get a tank.", "Зайди в отмеченный дом за танком.", "Entra en la casa marcada para conseguir un tanque." };
    public static string[] Mission14String = { "Drive the tank to the marked house.", "Пригони танк к отмеченному дому.", "Lleva el tanque a la casa marcada." };
    public static string[] Mission15String = { "Go into the house for the last talk.", "Зайди в дом для последнего разговора.", "Entra en la casa para la última charla." };
    public static string[] Mission16String = { "Go to the marked building.", "Иди к отмеченному зданию.", "Ve al edificio marcado." };
}
