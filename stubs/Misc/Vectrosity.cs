// Stand-in for the Vectrosity line-drawing library (not shipped here): the scripts only import its namespace.
namespace Vectrosity
{
	internal static class Placeholder { }
}
