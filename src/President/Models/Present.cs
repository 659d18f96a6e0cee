/*
 * Defines gift payloads: an abstract Present with one subclass per PresentType, each tagged by a
 * SubClass attribute, while the base names PresentType and the "type" string key in its SuperClass
 * attribute. After deserialization the raw "value" string is parsed into value, and for IdPresent
 * subclasses also into an id that looks up a definition. Each subclass supplies its own display
 * name and icon.
 */
using President.Models.Defs;

namespace President.Models
{
    /// <summary>
    /// Stands for no gift: its name is empty and its icon is null, so callers that show icons must
    /// allow null.
    /// </summary>
    [SubClass(PresentType.NONE)]
    public class NonePresent : IdPresent
    {
        public override string name{ get { return string.Empty; }}

        public override SpriteRepresentation icon
        {
            get
            {
                return null;
            }
        }   
    }

    [SubClass(PresentType.BUILDING)]
    public class BuildingPresent : IdPresent
    {
        /// <summary>
        /// Looked up again on every access; name and icon both go through this lookup.
        /// </summary>
        public BuildingParameterDef building { get { return Def<BuildingParameterDef>.Get(id); } }

        public override string name { get { return building.building.name;} }

        public override SpriteRepresentation icon
        {
            get
            {
                return building.building.icon;
            }
        }
    }

    [SubClass(PresentType.ITEM)]
    public class ItemPresent : IdPresent
    {
        public ItemDef item { get { return Def<ItemDef>.Get(id); } }

        public override string name { get { return item.name; } }

        public override SpriteRepresentation icon
        {
            get
            {
                return item.icon;
            }
        }
    }

    [SubClass(PresentType.COIN)]
    public class CoinPresent : Present
    {
        public override string name { get { return GameString.GetString(Message.Common_msg.COIN); } }

        public override SpriteRepresentation icon
        {
            get
            {
                return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
            }
        }
    }

    [SubClass(PresentType.GOLD)]
    public class GoldPresent : Present
    {
        public override string name { get { return GameString.GetString(Message.Common_msg.GOLD); } }
        public override SpriteRepresentation icon { get { return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001"); } }
    }

    [SubClass(PresentType.POINT)]
    public class PointPresent : Present
    {
        public override string name { get { return GameString.GetString(Message.Common_msg.BATTLE_POINT); } }
        public override SpriteRepresentation icon { get { return SpriteRepresentation.UI("CB_UI_Icon_Bp01_A_001"); } }
    }

    [SuperClass(typeof(PresentType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class Present : IDeserializationHandler
    {
        [SerializableField("value")]
        protected string data;

        public int value { get; protected set; }
        public abstract string name { get; }
        public abstract SpriteRepresentation icon { get; }

        /// <summary>
        /// The whole string must be a decimal integer, so "500" gives value 500; anything else
        /// makes int.Parse throw.
        /// </summary>
        protected virtual void OnDeserialize() { value = int.Parse(data); }
        /// <summary>
        /// The explicit interface method forwards to the virtual one so that IdPresent's override
        /// runs.
        /// </summary>
        void IDeserializationHandler.OnDeserialize() { OnDeserialize(); }
    }

    public abstract class IdPresent : Present
    {
        protected int id
        {
            get; private set;
        }
        
        protected override void OnDeserialize()
        {
            // Expects "id,value": "1203,5" gives id 1203 and value 5. A string without a comma
            // makes keys[1] throw IndexOutOfRangeException, and any parts past the second are
            // ignored.
            var keys = data.Split(',');
            id = int.Parse(keys[0]);
            value = int.Parse(keys[1]);
        }
    }
}
