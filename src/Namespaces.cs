// Namespaces that some scripts import and that hold nothing the game uses.
namespace CommandElements { }
namespace Common { }
namespace Game.Character { }
