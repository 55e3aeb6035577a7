/// <summary>
/// Tag一覧
/// </summary>
public static class TagName {

	// -------------------------------------------
	public const string AudioObject = "AudioObject";

	/// <summary>
	/// Every value after AudioObject is sorted alphabetically, ignoring case, slashes and
	/// underscores, for example Option, Option_2, Option/Auto, OptionButtonSpace, OptionSelect,
	/// Option/Situation; keep new tags in that order.
	/// </summary>
	public const string BattleBattleNumberSpace = "Battle/BattleNumber/Space";
	/// <summary>
	/// BackHide tags recur under Battle/BG, Battle/Button, Battle/EnemyUI, Battle/Option and
	/// Menu/Char; each is a separate tag because the full string differs.
	/// </summary>
	public const string BattleBGBackHide = "Battle/BG/BackHide";
	/// <summary>
	/// Each identifier is its value with the slashes dropped and underscores kept, so
	/// "Battle/Button/Option/Speed_2" becomes BattleButtonOptionSpeed_2 and the value can be read
	/// back from the name.
	/// </summary>
	public const string BattleBGMain = "Battle/BG/Main";
	public const string BattleButtonBack = "Battle/Button/Back";
	public const string BattleButtonBackHide = "Battle/Button/BackHide";
	/// <summary>
	/// Canvas tags exist for Battle/Button, Battle/EnemyUI, Battle/Player, Battle/Result and
	/// Battle/Skill, plus UIs/Canvas and the unprefixed CanvasMap.
	/// </summary>
	public const string BattleButtonCanvas = "Battle/Button/Canvas";
	/// <summary>
	/// Battle/Button/Command is a prefix of the AttackText, Cursol and SkillText tags below, yet
	/// tags are compared as whole, case-sensitive strings, so an object with the shorter tag never
	/// matches the longer ones.
	/// </summary>
	public const string BattleButtonCommand = "Battle/Button/Command";
	public const string BattleButtonCommandAttackText = "Battle/Button/Command/AttackText";
	public const string BattleButtonCommandCursol = "Battle/Button/Command/Cursol";
	public const string BattleButtonCommandSkillText = "Battle/Button/Command/SkillText";
	/// <summary>
	/// The _2 suffix ends the last segment, so Battle/Button/Option_2 is a sibling of
	/// Battle/Button/Option, not a path below it; Auto and Speed have _2 twins in the same way.
	/// </summary>
	public const string BattleButtonOption = "Battle/Button/Option";
	public const string BattleButtonOption_2 = "Battle/Button/Option_2";
	public const string BattleButtonOptionAuto = "Battle/Button/Option/Auto";
	public const string BattleButtonOptionAuto_2 = "Battle/Button/Option/Auto_2";
	public const string BattleButtonOptionButtonSpace = "Battle/Button/OptionButtonSpace";
	public const string BattleButtonOptionSelect = "Battle/Button/OptionSelect";
	public const string BattleButtonOptionSituation = "Battle/Button/Option/Situation";
	public const string BattleButtonOptionSpeed = "Battle/Button/Option/Speed";
	public const string BattleButtonOptionSpeed_2 = "Battle/Button/Option/Speed_2";
	/// <summary>
	/// Enemy tags are split between Battle/Enemy, with one Space, and Battle/EnemyUI, with
	/// BackHide, Canvas, Cursol and Space.
	/// </summary>
	public const string BattleEnemySpace = "Battle/Enemy/Space";
	public const string BattleEnemyUIBackHide = "Battle/EnemyUI/BackHide";
	public const string BattleEnemyUICanvas = "Battle/EnemyUI/Canvas";
	public const string BattleEnemyUICursol = "Battle/EnemyUI/Cursol";
	public const string BattleEnemyUISpace = "Battle/EnemyUI/Space";
	/// <summary>
	/// The header message has three tags, Parent, Text and Window; Battle/Talk below also has a
	/// Parent and a Text, kept apart by their path.
	/// </summary>
	public const string BattleHeaderMessageParent = "Battle/HeaderMessage/Parent";
	public const string BattleHeaderMessageText = "Battle/HeaderMessage/Text";
	public const string BattleHeaderMessageWindow = "Battle/HeaderMessage/Window";
	/// <summary>
	/// Battle/Option groups ActionViewSpace, BackButton, BackHide, Escape/Button, five Lose tags
	/// and two Skill tags.
	/// </summary>
	public const string BattleOptionActionViewSpace = "Battle/Option/ActionViewSpace";
	public const string BattleOptionBackButton = "Battle/Option/BackButton";
	public const string BattleOptionBackHide = "Battle/Option/BackHide";
	public const string BattleOptionEscapeButton = "Battle/Option/Escape/Button";
	/// <summary>
	/// The Lose group has five tags: BtnSpace, ConfirmButton, Space, Window and WindowText.
	/// </summary>
	public const string BattleOptionLoseBtnSpace = "Battle/Option/Lose/BtnSpace";
	public const string BattleOptionLoseConfirmButton = "Battle/Option/Lose/ConfirmButton";
	public const string BattleOptionLoseSpace = "Battle/Option/Lose/Space";
	public const string BattleOptionLoseWindow = "Battle/Option/Lose/Window";
	public const string BattleOptionLoseWindowText = "Battle/Option/Lose/WindowText";
	/// <summary>
	/// The ListContent plus TabSpace pair also appears under Menu/Quest and Menu/Skill, while
	/// Menu/Item names its tab tag ListTabSpace instead.
	/// </summary>
	public const string BattleOptionSkillListContent = "Battle/Option/Skill/ListContent";
	public const string BattleOptionSkillTabSpace = "Battle/Option/Skill/TabSpace";
	/// <summary>
	/// Battle/Order/Parent is the only tag under Order.
	/// </summary>
	public const string BattleOrderParent = "Battle/Order/Parent";
	/// <summary>
	/// Battle/Player has five tags: Canvas, CharaImages, Cursol, HideGuide and Space.
	/// </summary>
	public const string BattlePlayerCanvas = "Battle/Player/Canvas";
	public const string BattlePlayerCharaImages = "Battle/Player/CharaImages";
	public const string BattlePlayerCursol = "Battle/Player/Cursol";
	public const string BattlePlayerHideGuide = "Battle/Player/HideGuide";
	public const string BattlePlayerSpace = "Battle/Player/Space";
	/// <summary>
	/// Battle/Result has thirteen tags: Canvas, seven under Dialog, GemText, GoldText, ItemContent,
	/// MainCharacter and SubCharacter.
	/// </summary>
	public const string BattleResultCanvas = "Battle/Result/Canvas";
	/// <summary>
	/// The Dialog tags split into Skill (Icon, Name, Space, Text), Slot (Space, Text) and a bare
	/// Space.
	/// </summary>
	public const string BattleResultDialogSkillIcon = "Battle/Result/Dialog/SkillIcon";
	public const string BattleResultDialogSkillName = "Battle/Result/Dialog/SkillName";
	public const string BattleResultDialogSkillSpace = "Battle/Result/Dialog/SkillSpace";
	public const string BattleResultDialogSkillText = "Battle/Result/Dialog/SkillText";
	public const string BattleResultDialogSlotSpace = "Battle/Result/Dialog/SlotSpace";
	public const string BattleResultDialogSlotText = "Battle/Result/Dialog/SlotText";
	public const string BattleResultDialogSpace = "Battle/Result/Dialog/Space";
	/// <summary>
	/// Gem and Gold each have a result text here and a matching Menu/Top tag further down.
	/// </summary>
	public const string BattleResultGemText = "Battle/Result/GemText";
	public const string BattleResultGoldText = "Battle/Result/GoldText";
	public const string BattleResultItemContent = "Battle/Result/ItemContent";
	public const string BattleResultMainCharacter = "Battle/Result/MainCharacter";
	public const string BattleResultSubCharacter = "Battle/Result/SubCharacter";
	public const string BattleSkillCanvas = "Battle/Skill/Canvas";
	public const string BattleSkillViewSpace = "Battle/Skill/ViewSpace";
	/// <summary>
	/// Battle/Talk has Char, Parent, Text, TextTyper and Title; UIs/Talk near the end has its own
	/// TextTyper, which is a different tag.
	/// </summary>
	public const string BattleTalkChar = "Battle/Talk/Char";
	public const string BattleTalkParent = "Battle/Talk/Parent";
	public const string BattleTalkText = "Battle/Talk/Text";
	public const string BattleTalkTextTyper = "Battle/Talk/TextTyper";
	public const string BattleTalkTitle = "Battle/Talk/Title";
	/// <summary>
	/// Battle/View/EffectSpace is the only View tag; Battle/Skill/ViewSpace above belongs to Skill,
	/// not View.
	/// </summary>
	public const string BattleViewEffectSpace = "Battle/View/EffectSpace";
	/// <summary>
	/// Tags from here to MainCamera have no slash, and they sit among the path tags only because of
	/// the sort order.
	/// </summary>
	public const string CanvasMap = "CanvasMap";
	/// <summary>
	/// EditorOnly is Unity's built-in tag for objects left out of player builds.
	/// </summary>
	public const string EditorOnly = "EditorOnly";
	public const string EventSystem = "EventSystem";
	/// <summary>
	/// Finish, GameController, MainCamera, Player, Respawn, Untagged and EditorOnly are the seven
	/// tags Unity defines by default, so their spelling must stay exactly as Unity has it.
	/// </summary>
	public const string Finish = "Finish";
	public const string GameController = "GameController";
	/// <summary>
	/// Camera.main returns the first enabled camera tagged MainCamera, so this value has to match
	/// that tag exactly.
	/// </summary>
	public const string MainCamera = "MainCamera";
	/// <summary>
	/// Six Map tags end in Data: EffectData, EncountData, EventData, NpcData, TreasureData and
	/// WarpData.
	/// </summary>
	public const string MapAutoTileMap = "Map/AutoTileMap";
	public const string MapEffectData = "Map/EffectData";
	public const string MapEncountData = "Map/EncountData";
	public const string MapEventData = "Map/EventData";
	public const string MapGizmo = "Map/Gizmo";
	/// <summary>
	/// The Left and Right guide talk characters under Map/Guide run parallel to the Guid_Left and
	/// Guid_Right tags under UIs/Talk.
	/// </summary>
	public const string MapGuideTalk_Chara_Left = "Map/Guide/Talk_Chara_Left";
	public const string MapGuideTalk_Chara_Right = "Map/Guide/Talk_Chara_Right";
	/// <summary>
	/// MapMainPlayer and MapSubPlayer are scoped under Map and differ from the built-in Player tag
	/// near the end.
	/// </summary>
	public const string MapMainPlayer = "Map/MainPlayer";
	public const string MapNpcData = "Map/NpcData";
	/// <summary>
	/// Map/Shop has three subgroups plus HaveMoneyText: Check with three tags, Count with nine and
	/// List with six.
	/// </summary>
	public const string MapShopCheckConfirmButton = "Map/Shop/Check/ConfirmButton";
	public const string MapShopCheckPriceValue = "Map/Shop/Check/PriceValue";
	public const string MapShopCheckQuestionText = "Map/Shop/Check/QuestionText";
	public const string MapShopCountBandText = "Map/Shop/Count/BandText";
	public const string MapShopCountConfirmText = "Map/Shop/Count/ConfirmText";
	/// <summary>
	/// Shop DigitArea and DigitText are numbered 1 to 3, while Menu/Item/DumpDigit starts at 0;
	/// with a zero-based index i the shop tag ends in _(i+1), so i = 0 gives DigitArea_1.
	/// </summary>
	public const string MapShopCountDigitArea_1 = "Map/Shop/Count/DigitArea_1";
	public const string MapShopCountDigitArea_2 = "Map/Shop/Count/DigitArea_2";
	public const string MapShopCountDigitArea_3 = "Map/Shop/Count/DigitArea_3";
	public const string MapShopCountDigitText_1 = "Map/Shop/Count/DigitText_1";
	public const string MapShopCountDigitText_2 = "Map/Shop/Count/DigitText_2";
	public const string MapShopCountDigitText_3 = "Map/Shop/Count/DigitText_3";
	public const string MapShopCountPriceText = "Map/Shop/Count/PriceText";
	public const string MapShopHaveMoneyText = "Map/Shop/HaveMoneyText";
	/// <summary>
	/// The word List repeats in this group: Map/Shop/List/List/Content and its TabSpace sit under a
	/// List inside List, next to the Cancel and Data tags.
	/// </summary>
	public const string MapShopListCancelSpace = "Map/Shop/List/Cancel/Space";
	public const string MapShopListCancelText = "Map/Shop/List/Cancel/Text";
	public const string MapShopListDataConfirm = "Map/Shop/List/Data/Confirm";
	public const string MapShopListDataPriceText = "Map/Shop/List/Data/PriceText";
	public const string MapShopListListContent = "Map/Shop/List/List/Content";
	public const string MapShopListListTabSpace = "Map/Shop/List/List/TabSpace";
	public const string MapSubPlayer = "Map/SubPlayer";
	public const string MapTreasureData = "Map/TreasureData";
	public const string MapWarpData = "Map/WarpData";
	/// <summary>
	/// Menu/Char holds thirteen tags.
	/// </summary>
	public const string MenuCharBackHide = "Menu/Char/BackHide";
	public const string MenuCharChangeButton = "Menu/Char/ChangeButton";
	public const string MenuCharCheckWindow = "Menu/Char/CheckWindow";
	public const string MenuCharDefaultButtonSpace = "Menu/Char/DefaultButtonSpace";
	public const string MenuCharEquipButtonSpace = "Menu/Char/EquipButtonSpace";
	/// <summary>
	/// Two cursor tags live here, IconCursol and PageCursol; Page also has Count, Equip and Status.
	/// </summary>
	public const string MenuCharIconCursol = "Menu/Char/IconCursol";
	public const string MenuCharPageCount = "Menu/Char/PageCount";
	public const string MenuCharPageCursol = "Menu/Char/PageCursol";
	public const string MenuCharPageEquip = "Menu/Char/PageEquip";
	public const string MenuCharPageStatus = "Menu/Char/PageStatus";
	public const string MenuCharUnderBand = "Menu/Char/UnderBand";
	public const string MenuCharValueWindow = "Menu/Char/ValueWindow";
	public const string MenuCharValueWindowButton = "Menu/Char/ValueWindowButton";
	/// <summary>
	/// Menu/Config splits into Check, Game, Header, Other and TabSpace, and Game is split again
	/// into Audio, Input, Talk and UI.
	/// </summary>
	public const string MenuConfigCheckCancel = "Menu/Config/Check/Cancel";
	public const string MenuConfigCheckConfirm = "Menu/Config/Check/Confirm";
	public const string MenuConfigCheckSpace = "Menu/Config/Check/Space";
	public const string MenuConfigCheckText = "Menu/Config/Check/Text";
	/// <summary>
	/// Bgm and Se each carry the same four leaf names, Bar, Button, Space and Volume, so the two
	/// sets differ only in the Bgm or Se segment.
	/// </summary>
	public const string MenuConfigGameAudioBgmBar = "Menu/Config/Game/Audio/Bgm/Bar";
	public const string MenuConfigGameAudioBgmButton = "Menu/Config/Game/Audio/Bgm/Button";
	public const string MenuConfigGameAudioBgmSpace = "Menu/Config/Game/Audio/Bgm/Space";
	public const string MenuConfigGameAudioBgmVolume = "Menu/Config/Game/Audio/Bgm/Volume";
	public const string MenuConfigGameAudioSeBar = "Menu/Config/Game/Audio/Se/Bar";
	public const string MenuConfigGameAudioSeButton = "Menu/Config/Game/Audio/Se/Button";
	public const string MenuConfigGameAudioSeSpace = "Menu/Config/Game/Audio/Se/Space";
	public const string MenuConfigGameAudioSeVolume = "Menu/Config/Game/Audio/Se/Volume";
	/// <summary>
	/// Input has three button tags: InputBtn, PadBtn and TouchBtn.
	/// </summary>
	public const string MenuConfigGameInputInputBtn = "Menu/Config/Game/Input/InputBtn";
	public const string MenuConfigGameInputPadBtn = "Menu/Config/Game/Input/PadBtn";
	public const string MenuConfigGameInputTouchBtn = "Menu/Config/Game/Input/TouchBtn";
	public const string MenuConfigGameSpace = "Menu/Config/Game/Space";
	public const string MenuConfigGameTalkTalkSpeedBtn = "Menu/Config/Game/Talk/TalkSpeedBtn";
	/// <summary>
	/// The UI tags come in Slider and Vol pairs for MinimapAlpha and PadAlpha, and MinimapSize has
	/// no pair.
	/// </summary>
	public const string MenuConfigGameUIMinimapAlphaSlider = "Menu/Config/Game/UI/MinimapAlphaSlider";
	public const string MenuConfigGameUIMinimapAlphaVol = "Menu/Config/Game/UI/MinimapAlphaVol";
	public const string MenuConfigGameUIMinimapSize = "Menu/Config/Game/UI/MinimapSize";
	public const string MenuConfigGameUIPadAlphaSlider = "Menu/Config/Game/UI/PadAlphaSlider";
	public const string MenuConfigGameUIPadAlphaVol = "Menu/Config/Game/UI/PadAlphaVol";
	public const string MenuConfigHeaderText = "Menu/Config/Header/Text";
	public const string MenuConfigOtherSpace = "Menu/Config/Other/Space";
	public const string MenuConfigOtherVersion = "Menu/Config/Other/Version";
	public const string MenuConfigTabSpace = "Menu/Config/TabSpace";
	/// <summary>
	/// Menu/Equip has a CheckWindow with Space and Text, plus DataWindow, ListContent and
	/// StatusWindow.
	/// </summary>
	public const string MenuEquipCheckWindowSpace = "Menu/Equip/CheckWindow/Space";
	public const string MenuEquipCheckWindowText = "Menu/Equip/CheckWindow/Text";
	public const string MenuEquipDataWindow = "Menu/Equip/DataWindow";
	public const string MenuEquipListContent = "Menu/Equip/ListContent";
	public const string MenuEquipStatusWindow = "Menu/Equip/StatusWindow";
	/// <summary>
	/// ButtonSpace and ButtonSpace_2 are two distinct tags, with the _2 in the last segment as with
	/// the battle option tags.
	/// </summary>
	public const string MenuItemButtonSpace = "Menu/Item/ButtonSpace";
	public const string MenuItemButtonSpace_2 = "Menu/Item/ButtonSpace_2";
	public const string MenuItemCheckText = "Menu/Item/Check/Text";
	public const string MenuItemCheckWindow = "Menu/Item/Check/Window";
	public const string MenuItemDumpCheckSpace = "Menu/Item/DumpCheckSpace";
	/// <summary>
	/// DumpDigit has exactly two tags, _0 and _1, numbered from 0, unlike the shop digit tags.
	/// </summary>
	public const string MenuItemDumpDigit_0 = "Menu/Item/DumpDigit_0";
	public const string MenuItemDumpDigit_1 = "Menu/Item/DumpDigit_1";
	public const string MenuItemDumpSelectSpace = "Menu/Item/DumpSelectSpace";
	public const string MenuItemDumpSpace = "Menu/Item/DumpSpace";
	public const string MenuItemListContent = "Menu/Item/ListContent";
	public const string MenuItemListSpace = "Menu/Item/ListSpace";
	public const string MenuItemListTabSpace = "Menu/Item/ListTabSpace";
	public const string MenuItemSelectSpace = "Menu/Item/SelectSpace";
	public const string MenuItemViewSpace = "Menu/Item/ViewSpace";
	/// <summary>
	/// Menu/Party has eight tags, two under Backup (Cursol, Space) and two under Check (Space,
	/// Text).
	/// </summary>
	public const string MenuPartyBackupCursol = "Menu/Party/Backup/Cursol";
	public const string MenuPartyBackupSpace = "Menu/Party/Backup/Space";
	public const string MenuPartyBand = "Menu/Party/Band";
	public const string MenuPartyButtonSpace = "Menu/Party/Button/Space";
	public const string MenuPartyCheckSpace = "Menu/Party/Check/Space";
	public const string MenuPartyCheckText = "Menu/Party/Check/Text";
	public const string MenuPartyMainSpace = "Menu/Party/Main/Space";
	public const string MenuPartyStatusSpace = "Menu/Party/Status/Space";
	/// <summary>
	/// Menu/Quest pairs GetButton with GetWindow alongside its ListContent and TabSpace.
	/// </summary>
	public const string MenuQuestGetButton = "Menu/Quest/GetButton";
	public const string MenuQuestGetWindow = "Menu/Quest/GetWindow";
	public const string MenuQuestListContent = "Menu/Quest/ListContent";
	public const string MenuQuestTabSpace = "Menu/Quest/TabSpace";
	/// <summary>
	/// Menu/Save has nine tags, among them Slot_1 to Slot_3, which are numbered from 1 although the
	/// Menu_Common_Slot ids start at Slot_0.
	/// </summary>
	public const string MenuSaveAutoButton = "Menu/Save/AutoButton";
	public const string MenuSaveCheckSlot = "Menu/Save/CheckSlot";
	public const string MenuSaveCheckTextSlot = "Menu/Save/CheckTextSlot";
	public const string MenuSaveDialogText = "Menu/Save/DialogText";
	public const string MenuSaveScrollContent = "Menu/Save/ScrollContent";
	public const string MenuSaveScrollView = "Menu/Save/ScrollView";
	/// <summary>
	/// With a zero-based slot index i the tag is Slot_(i+1), so i = 2 gives Menu/Save/Slot_3; there
	/// is no Slot_0.
	/// </summary>
	public const string MenuSaveSlot_1 = "Menu/Save/Slot_1";
	public const string MenuSaveSlot_2 = "Menu/Save/Slot_2";
	public const string MenuSaveSlot_3 = "Menu/Save/Slot_3";
	public const string MenuSkillListContent = "Menu/Skill/ListContent";
	public const string MenuSkillTabSpace = "Menu/Skill/TabSpace";
	public const string MenuSkillViewSpace = "Menu/Skill/ViewSpace";
	/// <summary>
	/// Already/CheckWindow has a slash before CheckWindow and AlreadySpace has none, so the two are
	/// on different path levels yet sort next to each other.
	/// </summary>
	public const string MenuStrengthAlreadyCheckWindow = "Menu/Strength/Already/CheckWindow";
	public const string MenuStrengthAlreadySpace = "Menu/Strength/AlreadySpace";
	public const string MenuStrengthResultSpace = "Menu/Strength/ResultSpace";
	public const string MenuStrengthScrollContent = "Menu/Strength/ScrollContent";
	public const string MenuStrengthTabSpace = "Menu/Strength/TabSpace";
	public const string MenuStrengthTopSpace = "Menu/Strength/TopSpace";
	public const string MenuStrengthTopSpaceViewSpace = "Menu/Strength/TopSpace/ViewSpace";
	/// <summary>
	/// Menu/Top holds six tags: CharaDataSpace, Gem, Gold, Place, SystemSelect and Time.
	/// </summary>
	public const string MenuTopCharaDataSpace = "Menu/Top/CharaDataSpace";
	public const string MenuTopGem = "Menu/Top/Gem";
	public const string MenuTopGold = "Menu/Top/Gold";
	public const string MenuTopPlace = "Menu/Top/Place";
	public const string MenuTopSystemSelect = "Menu/Top/SystemSelect";
	public const string MenuTopTime = "Menu/Top/Time";
	public const string Player = "Player";
	public const string Respawn = "Respawn";
	/// <summary>
	/// ScriptableObjectList and SingletonObject are custom tags with no path prefix.
	/// </summary>
	public const string ScriptableObjectList = "ScriptableObjectList";
	public const string SingletonObject = "SingletonObject";
	/// <summary>
	/// The UIs tags cover Canvas, Select/Area, SysMes/Window, eight Talk tags and Telop/Window.
	/// </summary>
	public const string UIsCanvas = "UIs/Canvas";
	public const string UIsSelectArea = "UIs/Select/Area";
	public const string UIsSysMesWindow = "UIs/SysMes/Window";
	/// <summary>
	/// Guid_Left, Guid_Right, Text_Message and Text_Title keep their underscores while TextTyper
	/// has none, and each identifier copies that spelling.
	/// </summary>
	public const string UIsTalkGuid_Left = "UIs/Talk/Guid_Left";
	public const string UIsTalkGuid_Right = "UIs/Talk/Guid_Right";
	public const string UIsTalkPanel = "UIs/Talk/Panel";
	public const string UIsTalkTapWait = "UIs/Talk/TapWait";
	public const string UIsTalkText_Message = "UIs/Talk/Text_Message";
	public const string UIsTalkText_Title = "UIs/Talk/Text_Title";
	public const string UIsTalkTextTyper = "UIs/Talk/TextTyper";
	public const string UIsTalkWindow = "UIs/Talk/Window";
	public const string UIsTelopWindow = "UIs/Telop/Window";
	/// <summary>
	/// Untagged is the tag Unity gives objects that have no other tag.
	/// </summary>
	public const string Untagged = "Untagged";
}
