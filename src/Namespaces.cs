// Namespaces that files import but that hold nothing they use (shared/GAPS.md part C).
namespace Data { }
namespace LSModels { }
namespace Attachments.Service { }
namespace PbProtocol { }
