/*
 * Enumerations for kinds of generated names and kinds of map location.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace acre6
{
    public enum NameType { monster, item, quest, place }
    public enum LocationType { tree, ruins, mountains, cliffs, grass }

}
