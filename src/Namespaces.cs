// Namespaces that files import but that hold nothing they use.
namespace Data { }
namespace LSModels { }
namespace Attachments.Service { }
namespace PbProtocol { }
