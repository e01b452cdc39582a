// Namespaces that the scripts import and that hold nothing of their own.
namespace OtherNetwork { }
namespace GamePacket { }
namespace Database { }
namespace Com.TorvaRia { }
