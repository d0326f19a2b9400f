// The namespace nmGlobals that GraphsDlgs/nmGraphLinePropCtrl.cs names in a using directive; none of its
// members are used there, so it is declared empty.
namespace nmGlobals
{
}
