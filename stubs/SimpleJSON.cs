// Stand-in for the SimpleJSON library: src/ only imports the namespace, so it is declared empty.
namespace SimpleJSON { internal static class SimpleJSONPlaceholder { } }
