// Stand-in for Unity's SceneManagement and SocialPlatforms namespaces: src/ imports them but uses nothing in them.
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.SocialPlatforms { }
