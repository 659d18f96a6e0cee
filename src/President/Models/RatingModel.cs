/*
 * Holds a rating definition reference and a point value, and resolves the rating's small and large
 * icons from the definition's file names.
 */
using President.Models.Defs;

namespace President.Models
{
public class RatingModel : ModelBase
{
    [SerializableField("id")]
    private Def<RatingDef>.Ref m_def;
    public RatingDef def { get { return m_def.Value; } }

    [SerializableField("point")]
    protected XorInt m_point = 0;
    public int    point  { get { return m_point; } set { m_point = value; } }

    public void UpdateModel(RatingModel model)
    {
        this.m_def   = model.def.Reference;
        // The point is rebuilt as a new XorInt from the other model's value.
        this.m_point = new XorInt(model.point);
    }

    public RatingModel SetDummy(int i = 1)
    {
        // Only the def reference is set, to id i; point keeps its current value.
        this.m_def   = new Def<RatingDef>.Ref(i);
        return this;
    }

    public SpriteRepresentation GetIconBig()
    {
        return GetIconBig(def);
    }

    public static SpriteRepresentation GetIconBig(RatingDef def)
    {
        return SpriteRepresentation.Rate(def.fileNameBig);
    }

    public SpriteRepresentation GetIcon()
    {
        return SpriteRepresentation.Rate(def.fileName);
    }
}
}
