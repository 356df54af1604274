/*
 * A category code with its name, as listed in TGClass_ObjectType.InputCategories.
 */
namespace QuareTix.ElriMex.JSONClasses
{
    public class TGClass_ObjectTypeInputCategory
    {
        public string CategoryCode { get; set; }
        public string CategoryName { get; set; }
    }
}
