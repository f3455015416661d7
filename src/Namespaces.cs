// Namespaces the scripts import; their types live in other parts of the game.
namespace Proto { }
namespace SimpleJSON { }
namespace Boomlagoon.JSON { }
namespace ArabicSupport { }
namespace Gif2Textures { }
namespace Framework { }

namespace Logger
{
    public class Debugger
    {
    }
}
