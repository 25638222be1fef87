/*
 * Namespace imported by BaseObject and BaseMediator; it holds no types of its own.
 */
namespace Globals
{
}
