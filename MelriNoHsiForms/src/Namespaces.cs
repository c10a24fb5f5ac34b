// Namespaces the dialogs import that hold no type of their own in this part.
namespace MelriNo.Serial { }
namespace MelriNo.Tunnel { }
namespace MelriNo.Device { }
namespace MelriNo.Collections { }
namespace MelriNo.Forms.Services { }
namespace MelriNo.Recording.Forms { }
