// Stand-in for Mono's AOT namespace (Unity scripting runtime): src only names the namespace
// (`using AOT;`); the attribute it uses is declared in src/WebViewScript.cs itself.
namespace AOT
{
}
