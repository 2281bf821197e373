// Stand-ins for the plug-in namespaces that the game's scripts only name with `using` (Google
// Mobile Ads mediation, SmartLocalization, MiniJSON). An empty namespace exists only inside the
// assembly that declares it, so Game.csproj compiles this file with the scripts.
namespace GoogleMobileAds.Api.Mediation { }
namespace SmartLocalization { }
namespace MiniJSON { }
