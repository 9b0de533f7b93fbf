// Stand-in for namespaces the game's files import but whose contents it does not call (Unity and outside SDKs).
namespace UnityEngine.EventSystems { internal class Placeholder { } }
namespace UnityEngine.Analytics { internal class Placeholder { } }
namespace UnityEngine.SocialPlatforms { internal class Placeholder { } }
namespace TMPro { internal class Placeholder { } }
namespace Facebook.Unity { internal class Placeholder { } }
namespace Facebook.MiniJSON { internal class Placeholder { } }
namespace GameAnalyticsSDK { internal class Placeholder { } }
namespace AppAdvisory.Ads { internal class Placeholder { } }
namespace Xophiix { internal class Placeholder { } }
