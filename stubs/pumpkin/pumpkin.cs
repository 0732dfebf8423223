// Stand-in for the pumpkin.* namespaces (a Flash-style display library for Unity): src has only
// using directives for them, so the namespaces are declared here and nothing else.
namespace pumpkin.script { internal static class Namespace { } }
namespace pumpkin.events { internal static class Namespace { } }
namespace pumpkin.tasks { internal static class Namespace { } }
namespace pumpkin.text { internal static class Namespace { } }
namespace pumpkin.display { internal static class Namespace { } }
namespace pumpkin.physics { internal static class Namespace { } }
namespace pumpkin.io { internal static class Namespace { } }
