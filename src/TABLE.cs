/// <summary>
/// The game's config table namespace; MapInstance names it in a using line but uses none of its
/// types, so it stands here empty.
/// </summary>
namespace TABLE
{
}
