/*
 * The game's namespace Ninja.WebExport, which the 2D animation and screen effect scripts name in
 * their usings; none of them uses a type from it yet.
 */
namespace Ninja.WebExport
{
}
