/*
 * Checks that an access right converts to its string form, and that StringEnum.GetEnum parses a
 * known name and returns false for an unknown one.
 */
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using Xunit;

namespace ZendaDex.Tests
{
    public class StringEnumTests
    {
        [Fact]
        public void RightNamesRoundTripThroughTheirStringValues()
        {
            Assert.Equal("AddCard", AccessControlListEnums.AddCard.GetString());
            Assert.True(StringEnum.GetEnum("DeleteCard", out AccessControlListEnums right));
            Assert.Equal(AccessControlListEnums.DeleteCard, right);
            Assert.False(StringEnum.GetEnum("NoSuchRight", out AccessControlListEnums _));
        }
    }
}
