using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;

namespace Ralrinor.LicenseManager.Tests;

public class LMOptionalTests
{
    [Fact]
    public void Value_OnAnErrorResult_ThrowsWithItsMessages()
    {
        LMOptional<int> error = new List<string> { "a", "b" };
        Assert.False(error.HasValue);
        Assert.Equal("No value. Messages: a, b", Assert.Throws<InvalidOperationException>(() => error.Value).Message);
    }

    [Fact]
    public void ImplicitConversionFromAValue_IsASuccess_EvenForNull()
    {
        LMOptional<string?> fromNull = (string?)null;
        Assert.True(fromNull.HasValue);
        Assert.Null(fromNull.Value);
    }

    [Fact]
    public void ToString_ShowsTheMessages_ElseTheValue()
    {
        Assert.Equal("<Int32>: Value=7", new LMOptional<int>(7).ToString());
        Assert.Equal("done", new LMOptional<int>(7, "done").ToString());
        Assert.Equal("a, b", new LMOptional<int>(new List<string> { "a", "b" }).ToString());
    }

    [Fact]
    public void DebugString_OnAnErrorResult_ListsItsMessages()
    {
        Assert.Equal("<Int32>: Value=0, Messages=a, b", new LMOptional<int>(new List<string> { "a", "b" }).DebugString());
    }
}

public class LicExtensionsTests
{
    [Theory]
    [InlineData(24u, 1u)]
    [InlineData(25u, 2u)]
    public void ToDays_RoundsAPartialDayUp(uint hours, uint days) => Assert.Equal(days, hours.ToDays());

    [Fact]
    public void GetEnumDescription_UsesTheAttribute_AndFallsBackForFlagsAndNull()
    {
        Assert.Equal("Key-Based", AuthorizationType.KeyBased.GetEnumDescription());
        Assert.Equal("Expired, Trial", (LSRLicenseStatus.Expired | LSRLicenseStatus.Trial).GetEnumDescription());
        Assert.Equal(string.Empty, ((AuthorizationType?)null).GetEnumDescription());
    }

    [Fact]
    public void EnumMaps_MatchByName_BothWays()
    {
        foreach (var type in Enum.GetValues<LSRLicenseType>())
        {
            Assert.Equal(type.ToString(), type.ToLicenseType().ToString());
            Assert.Equal(type, type.ToLicenseType().ToLSRLicenseType());
        }
        foreach (var auth in Enum.GetValues<AuthorizationType>())
        {
            Assert.Equal(auth.ToString(), auth.ToLSRAuthMethod().ToString());
            Assert.Equal(auth, auth.ToLSRAuthMethod().ToLSRAuthType());
        }
        Assert.Throws<ArgumentOutOfRangeException>(() => ((LSRLicenseType)9).ToLicenseType());
    }

    [Fact]
    public void CustomFieldLists_DropNullEntries_AndTreatNullAsEmpty()
    {
        var fields = new List<LicenseSpring.CustomField> { new("a", "1"), null!, new("b", "2") }.ToLSRCustomFields();
        Assert.Equal(new[] { ("a", "1"), ("b", "2") }, fields.Select(f => (f.Name!, f.Value!)));
        var back = new List<LSRLicCustomField> { null!, new("c", "3") }.ToCustomFields();
        Assert.Equal(new[] { ("c", "3") }, back.Select(f => (f.Name, f.Value)));
        Assert.Empty(((List<LicenseSpring.CustomField>)null!).ToLSRCustomFields());
    }

    [Fact]
    public void CustomerMaps_KeepEveryField_BothWays()
    {
        var customer = LSRCustomer.Create("you@example.com").Value;
        var properties = typeof(LSRCustomer).GetProperties();
        foreach (var property in properties)
            property.SetValue(customer, property.Name);

        var back = customer.ToCustomer()!.ToLSRCustomer();

        Assert.All(properties, property => Assert.Equal(property.Name, property.GetValue(back)));
    }

    [Fact]
    public void DisplayNameAndDescription_FallBackToTheName_AndRejectAnUnknownProperty()
    {
        var info = new Models.LicenseInfo();
        Assert.Equal("Product Name", info.GetDisplayName(nameof(Models.LicenseInfo.ProductName)));
        Assert.Equal(nameof(Models.LicenseInfo.LicenseKey), info.GetDisplayName(nameof(Models.LicenseInfo.LicenseKey)));
        Assert.Throws<ArgumentException>(() => info.GetDisplayName("Missing"));
        Assert.Throws<ArgumentException>(() => info.GetDescription("Missing"));
    }
}

public class LSRLICConifgTests
{
    [Fact]
    public void UpdateFromLicenseInfo_OverwritesCodeAndName_AndKeepsVersionWithoutVersionInfo()
    {
        var config = new LSRLICConifg { ProductCode = "p", AppName = "n", AppVersion = "1.0" };

        config.UpdateFromLicenseInfo(new Models.LicenseInfo());
        Assert.Equal(("", "", "1.0"), (config.ProductCode, config.AppName, config.AppVersion));

        config.UpdateFromLicenseInfo(new Models.LicenseInfo { ProductCode = "q", VersionInfo = new LSRVersionInfo { Version = "2.0" } });
        Assert.Equal(("q", "2.0"), (config.ProductCode, config.AppVersion));
    }
}
