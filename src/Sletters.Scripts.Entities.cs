// LevelSelectionButton and LevelGroupSelectionButton import this namespace but use nothing from
// it. A namespace declared in source needs no type for the using directives to compile, so it
// stays empty.
namespace Sletters.Scripts.Entities
{
}
