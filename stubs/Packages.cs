// Stand-ins for the packages that the game's scripts only import and never call: DOTween
// (DG.Tweening), Master Audio (DarkTonic.MasterAudio), Behavior Designer (BehaviorDesigner.Runtime),
// UI Effect (Coffee.UIEffects), GameAnalytics (GameAnalyticsSDK), EasyDesign, MyProgressBar,
// UnityEngineEx, GameStat, Unity's EventSystems and Unity IAP (UnityEngine.Purchasing). Empty namespaces.
namespace DG.Tweening { }
namespace DarkTonic.MasterAudio { }
namespace BehaviorDesigner.Runtime { }
namespace Coffee.UIEffects { }
namespace GameAnalyticsSDK { }
namespace EasyDesign { }
namespace MyProgressBar { }
namespace UnityEngineEx { }
namespace GameStat { }
namespace UnityEngine.EventSystems { }
namespace UnityEngine.Purchasing { }
namespace UnityEngine.Purchasing.Security { }
