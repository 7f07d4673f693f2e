/*
 * Declares shared enums, three callback delegates and one interface used across game logic, UI,
 * tweening and platform plugin code, with no logic of its own. Members without explicit values are
 * numbered from 0 in declaration order, so inserting or reordering them changes the integer of
 * every later member wherever these values are stored, sent or compared as numbers.
 */
using System.Collections.Generic;

/// <summary>
/// Only LOGIN is pinned at 0; the rest count up implicitly, so PARTY is 19 and USE_AUTO is 18.
/// </summary>
public enum QuestType
{
    LOGIN = 0,
    LOGIN_RECALL,
    TIME_BUFF,
    CHEST,
    PLAYER_LEVELUP,
    CREW_LEVELUP,
    ALL_CLEAR,
    PLAYER_LEVEL,
    CREW_LEVEL,
    CREW_REINFORCE,
    RECALL,
    PURCHASE,
    SKILL_LEVELUP,
    SKILL_USE,
    BUY_EQUIP,
    KILL_MONSTER,
    COLLECT_CREW,
    CREW_SLOT,
    USE_AUTO,
    PARTY
}

/// <summary>
/// Numbering starts at 1, so default(CrewBuffType), which is 0, matches no named member.
/// </summary>
public enum CrewBuffType
{
    ATK = 1,
    CRI = 2,
    GOLD = 3
}

public enum GameTimeBuffType 
{ 
    NONE, 
    CREW_ATK, 
    ATK, 
    GOLD 
}

public enum PotionType
{
    NONE,
    HP,
    ATTACK,
    DEFENSE,
    CRITICAL,
    COIN
}

/// <summary>
/// There is no NONE member, so an unset RewardType field reads as COIN (0).
/// </summary>
public enum RewardType
{
    COIN,
    GEM,
    BADGE,
    AUTO_SCROLL,
    CREW,
    EQUIP,
    POTION,
    POTION_CRAZY
}

public enum SkillEffectType
{
    NONE = 0,
    STUN,
    DOT,
    DEFENSE
}

public enum StageType
{
    NONE,
    NPC,
    MONSTER,
    BOSS,
    PORTAL
}

public enum LaboratoryType
{
    NONE,
    FAIRY_COIN,
    FAIRY_ATK,
    FAIRY_CRI,
    FEVER_MIN,
    FEVER_MAX
}



public enum ResearchType
{
    NONE,
    FAIRY,
    FEVER
}



public enum Locale
{
    ENG,
    KOR,
    JP
}

namespace AnimationOrTween
{
    /// <summary>
    /// Values follow a sign: Forward is 1 and Reverse is -1, so negating the int of either gives
    /// the other, with Toggle at 0.
    /// </summary>
    public enum Direction
    {
        Reverse   = -1,
        Toggle    =  0,
        Forward   =  1,
    }

    // Defines how the animation affects the object's enabled state
    public enum DisableCondition
    {
        /// <summary>
        /// Uses the same -1/0/1 layout as Direction, so DisableAfterForward shares the integer 1
        /// with Forward and DisableAfterReverse shares -1 with Reverse.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable        =  0,
        DisableAfterForward =  1,
    }

    // Action taken when an animation finishes depending on whether it's played forwards or in reverse
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }
}

public enum GoogleGender
{
    Unknown = 0,
    Male = 1,
    Female = 2
}

public enum GooglePurchaseState
{
    PURCHASED = 0,
    CANCELED = 1,
    REFUNDED = 2
}

/// <summary>
/// Only signatures are declared; the image and video post methods differ from executeArticlePost
/// only by an added filePath argument.
/// </summary>
public interface IGLink
{
    void executeHome();
    void executeNotice();
    void executeEvent();
    void executeMenu();
    void executeProfile();
    void executeArticle(int articleId);
    void executeArticlePost(int menuId, string subject, string content);
    void executeArticlePostWithImage(int menuId, string subject, string content, string filePath);
    void executeArticlePostWithVideo(int menuId, string subject, string content, string filePath);
    void setGameUserId(string gameUserId, string fieldName);
}

public enum iAdGravity
{
    TOP,
    BOTTOM
}

public enum VideoAdCall
{
    AUTO_ATTACK,
    BOX_COIN,
    BOX_GEM,
    FAIRY_COIN
}

/// <summary>
/// NONE is declared last and so is 4, which leaves the default value 0 as COIN.
/// </summary>
public enum SaleType
{
    COIN,
    GEM,
    BADGE,
    CASH,
    NONE
}

/// <summary>
/// NONE is 5 here, and the default value 0 is GEM.
/// </summary>
public enum ShopType
{
    GEM,
    SPECIAL,
    POTION,
    AUTO_SCROLL,
    COIN,
    NONE
}

/// <summary>
/// Instagram Enums
/// </summary>
public enum InstagramPostResult
{
    RESULT_OK = 0,
    NO_APPLICATION_INSTALLED = 1,
    USER_CANCELLED = 2,
    SYSTEM_VERSION_ERROR = 3,
    INTERNAL_EXCEPTION = 4
}

public enum SA_EditorNotificationType
{
    Message = 0,
    Achievement = 1,
    Leaderboards = 2,
    Error = 3
}

/// <summary>
/// Permission request result.
/// </summary>
public enum SK_CloudServiceAuthorizationStatus
{
    NotDetermine = 0,
    Denied = 1,
    Restricted = 2,
    Authorized = 3
}

/// <summary>
/// Values are separate bits, 1 and 256, so OR-ing them gives 257 holding both; without a Flags
/// attribute such a combined value formats as a plain number.
/// </summary>
public enum SK_CloudServiceCapability : int
{
    None = 0,
    MusicCatalogPlayback = 1,
    AddToCloudMusicLibrary = 256
}

/// <summary>
/// Codes jump from 7 to 14 and then into the 2000 range, so casting an arbitrary int may give an
/// unnamed value; Enum.IsDefined tells the two apart.
/// </summary>
public enum GP_AppStateStatusCodes
{
    STATUS_OK = 0,
    STATUS_INTERNAL_ERROR = 1,
    STATUS_CLIENT_RECONNECT_REQUIRED = 2,
    STATUS_NETWORK_ERROR_STALE_DATA = 3,
    STATUS_NETWORK_ERROR_NO_DATA = 4,
    STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
    STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
    STATUS_DEVELOPER_ERROR = 7,
    STATUS_INTERRUPTED = 14,
    STATUS_TIMEOUT = 15,
    STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
    STATUS_WRITE_SIZE_EXCEEDED = 2001,
    STATUS_STATE_KEY_NOT_FOUND = 2002,
    STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003,
}

/// <summary>
/// RESULT_OK is -1 and RESULT_CANCELED is 0, so an unset field of this type reads as CANCELED.
/// </summary>
public enum GP_GamesActivityResultCodes
{
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_FIRST_USER = 1,
    RESULT_RECONNECT_REQUIRED = 10001,
    RESULT_SIGN_IN_FAILED = 10002,
    RESULT_LICENSE_FAILED = 10003,
    RESULT_APP_MISCONFIGURED = 10004,
    RESULT_LEFT_ROOM = 10005,
    RESULT_NETWORK_FAILURE = 10006,
    RESULT_SEND_REQUEST_FAILED = 10007,
    RESULT_INVALID_ROOM = 10008,
}

public enum GP_InvitationType
{
    INVITATION_TYPE_REAL_TIME = 0,
    INVITATION_TYPE_TURN_BASED = 1,
}

/// <summary>
/// Declaration order differs from numeric order: SERVICE_UPDATING (18) is listed before
/// SERVICE_VERSION_UPDATE_REQUIRED (2).
/// </summary>
public enum GP_PlayServicesStatus
{
    SUCCESS = 0,
    SERVICE_MISSING = 1,
    SERVICE_UPDATING = 18,
    SERVICE_VERSION_UPDATE_REQUIRED = 2,
    SERVICE_DISABLED = 3,
    SERVICE_INVALID = 9,
}

public enum GP_QuestSortOrder
{
    SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
    SORT_ORDER_ENDING_SOON_FIRST = 1,
}

/// <summary>
/// States start at 1, so the default value 0 names no state.
/// </summary>
public enum GP_QuestState
{
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6,
}

public enum GP_RTM_MessageType
{
    Reliable = 0,
    Unreliable = 1,
}

/// <summary>
/// Holds the same 0/1 values as GP_RTM_MessageType, but the two are distinct types and need an
/// explicit cast to convert.
/// </summary>
public enum GP_RTM_PackageType
{
    RELIABLE = 0,
    UNRELIABLE = 1,
}

public enum GP_RTM_ParticipantStatus
{
    STATUS_NOT_INVITED_YET = 0,
    STATUS_INVITED = 1,
    STATUS_JOINED = 2,
    STATUS_DECLINED = 3,
    STATUS_LEFT = 4,
    STATUS_FINISHED = 5,
    STATUS_UNRESPONSIVE = 6,
}

public enum GP_RTM_RoomStatus
{
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING = 0,
    ROOM_STATUS_AUTO_MATCHING = 1,
    ROOM_STATUS_CONNECTING = 2,
    ROOM_STATUS_ACTIVE = 3,
}

public enum GP_TBM_MatchStatus
{
    MATCH_STATUS_AUTO_MATCHING = 0,
    MATCH_STATUS_ACTIVE = 1,
    MATCH_STATUS_COMPLETE = 2,
    MATCH_STATUS_EXPIRED = 3,
    MATCH_STATUS_CANCELED = 4,
}

public enum GP_TBM_MatchTurnStatus
{
    MATCH_TURN_STATUS_INVITED = 0,
    MATCH_TURN_STATUS_MY_TURN = 1,
    MATCH_TURN_STATUS_THEIR_TURN = 2,
    MATCH_TURN_STATUS_COMPLETE = 3,
}

public enum GP_TBM_MatchesSortOrder
{
    SORT_ORDER_MOST_RECENT_FIRST = 0,
    SORT_ORDER_SOCIAL_AGGREGATION = 1,
}

public enum GP_TBM_ParticipantResult
{
    /// <summary>
    /// WIN is 0 and therefore the default value, while the unset state is the explicit -1.
    /// </summary>
    MATCH_RESULT_UNINITIALIZED = -1,
    MATCH_RESULT_WIN = 0,
    MATCH_RESULT_LOSS = 1,
    MATCH_RESULT_TIE = 2,
    MATCH_RESULT_NONE = 3,
    MATCH_RESULT_DISCONNECT = 4,
    MATCH_RESULT_DISAGREED = 5,
}

public enum ISD_PlistValueTypes {
	String = 0,
	Integer = 1,
	Float = 2,
	Boolean = 3,
	Array = 4,
	Dictionary = 5
}

/// <summary>
/// ISN (Cross Platform) Enums
/// </summary>
public enum ISN_SwipeDirection {
	Up 		= 0,
	Down 	= 1,
	Left 	= 2,
	Right 	= 3
}

/// <summary>
/// Undefined is -1 although listed last, so the default value 0 is Phone.
/// </summary>
public enum ISN_InterfaceIdiom {
	Phone       = 0,
	Pad         = 1,
	Undefined   = -1
}



/// <summary>
/// Yes is 0 and No is 1, the reverse of the 1/0 that a bool converts to, so map between ISN_Bool
/// and bool by name and not by casting.
/// </summary>
public enum ISN_Bool {
	Yes = 0,
	No  = 1
}


public enum ISN_InAppType {
	Consumable 		= 0,
	NonConsumable 	= 1
}


/// <summary>
///  Image Source Type 
/// </summary>
public enum ISN_ImageSource{
	Library = 0,
	Album = 1,
	Camera = 2
}



/// <summary>
///  SoomlaSocial
/// </summary>
public enum ISN_SoomlaAction{
	UPDATE_STATUS = 0,
	UPDATE_STORY = 1,
	UPLOAD_IMAGE = 2,
	GET_CONTACTS = 3,
	GET_FEED  = 4
}


/// <summary>
/// Events start at 1, so 0 names no event.
/// </summary>
public enum ISN_SoomlaEvent{
	STARTED  = 1,
	FINISHED = 2, 
	CANCELLED = 3,
	FAILED = 4
}

/// <summary>
/// IOS Enums
/// </summary>
public enum IOSDialogResult {
	YES 		= 0,
	NO 			= 1,
	RATED 		= 2,
	REMIND 		= 3,
	DECLINED 	= 4
}

/// <summary>
/// Modes start at 1, so the default value 0 names no mode.
/// </summary>
public enum IOSDateTimePickerMode 
{
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4
}

/// <summary>
/// Gallery load image format.
/// </summary>
public enum IOSGalleryLoadImageFormat {
	PNG = 0,
	JPEG = 1
}

/// <summary>
/// Implicit numbering gives Purchased 0 through Restored 3.
/// </summary>
public enum InAppPurchaseState {
	Purchased,
	Failed,
	Deferred,
	Restored
}

public enum MP_MusicRepeatMode {
	Default = 0, 
	None = 1,
	One = 2,
	All = 3
}

public enum MP_MusicShuffleMode {
	Default = 0,
	Off = 1,
	Songs = 2,
	Albums = 3
}

public enum MP_MusicPlaybackState {
	Stopped = 0,
	Playing = 1,
	Paused = 2,
	MPMInterrupted = 3,
	SeekingForward = 4,
	SeekingBackward = 5
}

/// <summary>
/// The payload arrives as object, so a receiver must cast obj to whatever type the caller passed.
/// </summary>
public delegate void NetResponseCallback(bool result, object obj);

public enum LoadState
{
    INIT,
    VERSION_CHECK,
    LOGIN,
    LOAD_ACHIEVE,
    COMPLETE
}

public enum ScreenPosition
{
    /// <summary>
    /// Positions form a 3x3 grid read row by row, so each value is row*3 + column; LowerMiddle is
    /// 2*3 + 1 = 7.
    /// </summary>
    UpperLeft = 0, UpperMiddle = 1, UpperRight = 2,
    Left = 3, Middle = 4, Right = 5,
    LowerLeft = 6, LowerMiddle = 7, LowerRight = 8
}

public enum LoadingType
{
    NONE,
    SIMPLE,
    SCREEN,
    MESSAGE
}

public enum TutorialPosition
{
    LEFT_TOP,
    LEFT_MIDDLE,
    LEFT_BOTTOM,
    RIGHT_TOP,
    RIGHT_MIDDLE,
    RIGHT_BOTTOM
}

public enum MessagePopupType
{
    MESSAGE,
    CONFIRM,
    SIMPLE
}

/// <summary>
/// The single flag carries the user's choice, with true meaning confirm.
/// </summary>
public delegate void MessagePopupCallback(bool isConfirm);

public delegate void UnicornCallback();
