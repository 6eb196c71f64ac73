/*
 * Resource folder prefixes for character, wing, item and toy prefabs. Each ends in a slash so a
 * prefab name can be appended directly; VEHICLE points at the Wing folder.
 */
namespace tangent.tomrun.constant
{
	public class ModelPath
    {
		public const string CHARACTER = "ArtResources/Prefabs/Character/";
        public const string VEHICLE = "ArtResources/Prefabs/Wing/";
        public const string ITEM = "ArtResources/Prefabs/Item/";
        public const string TOY = "ArtResources/Prefabs/Toy/";
    }
}
