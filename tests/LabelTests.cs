/*
 * Checks the four Get* label helpers: each member maps to its fixed label. Values with no member
 * give an empty string for project, name and type, while the owner helper falls back to "X4".
 */
using Xunit;

namespace Project_Management_Information_System1._0.Tests
{
    public class LabelTests
    {
        [Fact]
        public void Labels_FollowMembers_AndUnknownValuesFallBack()
        {
            Assert.Equal("P2", Equipments_Class.GetProjectName(Project_Names.Line3));
            Assert.Equal("N15", Equipments_Class.GetEqName(Eq_Names.Haffar));
            Assert.Equal("X3", Equipments_Class.GetOwnerName(Owner_Names.Estijari));
            Assert.Equal("T4", Equipments_Class.GetEqType(Eq_Types.Sabok));
            Assert.Equal("T5", Equipments_Class.GetEqType(Eq_Types.Sangin_NimeSangin));

            Assert.Equal("", Equipments_Class.GetProjectName((Project_Names)9));
            Assert.Equal("", Equipments_Class.GetEqName((Eq_Names)99));
            Assert.Equal("X4", Equipments_Class.GetOwnerName((Owner_Names)9));
            Assert.Equal("", Equipments_Class.GetEqType((Eq_Types)9));
        }
    }
}
