using CyneRex.AI.MCP.Project.Abstractions.Enums;
using CyneRex.AI.MCP.Project.Abstractions.Graph;
using Xunit;

namespace CyneRex.Tests.Abstractions;

public class ProjectGraphBuilderTests
{
    private static readonly Dictionary<string, string> GroupById = new()
    {
        ["a1"] = "g1", ["a2"] = "g1", ["a3"] = "g1", ["b1"] = "g2", ["b2"] = "g2",
    };

    private static readonly GraphSourceGroup[] Groups =
    {
        new GraphSourceGroup
        {
            GroupId = "g1", Label = "Main", X = 10, Y = 20, Actions = new[]
            {
                new GraphSourceAction { ActionId = "a1", Type = "action|Logic|If", Comment = "check", UserText = "If", ImplicitNextId = "a2", OnErrorRaw = "0|b1" },
                new GraphSourceAction { ActionId = "a2", UserText = "Pause", OnSuccessRaw = "a3", ImplicitNextId = "a3", OnErrorRaw = "0" },
                new GraphSourceAction { ActionId = "a3", IsSwitch = true, SwitchDefaultRaw = "0|b2", SwitchCasesRaw = new[] { "a1", "0", "missing" } },
            },
        },
        new GraphSourceGroup
        {
            GroupId = "g2", Label = "Errors", Actions = new[]
            {
                new GraphSourceAction { ActionId = "b1", ImplicitNextId = "b2" },
                new GraphSourceAction { ActionId = "b2", Disabled = true },
            },
        },
    };

    [Fact]
    public void Build_ResolvesLinksAndMarksTheErrorPath()
    {
        var result = ProjectGraphBuilder.Build(Groups, GroupById, "0|a1");

        Assert.Equal(ResultCode.Success, result.ResultCode);
        Assert.Equal(("g1", "a1"), (result.StartGroupId, result.StartActionId));
        Assert.Equal(new[]
        {
            "a1 OnSuccess a2 implicit", "a1 OnError b1", "a2 OnSuccess a3",
            "a3 Default b2", "a3 Case:0 a1", "b1 OnSuccess b2 implicit",
        }, result.Links.Select(l => $"{l.ActionId} {l.Branch} {l.TargetActionId}{(l.IsImplicit ? " implicit" : "")}"));
        Assert.Equal(new[] { "a1", "a2", "a3", "b1", "b2" }, result.Actions.Select(a => a.ActionId));
        Assert.Equal(new[] { "b1", "b2" }, result.Actions.Where(a => a.OnErrorPath).Select(a => a.ActionId));
        var first = result.Actions[0];
        Assert.Equal(("g1", "check", "Main", 0, true), (first.GroupId, first.Label, first.GroupLabel, first.IndexInGroup, first.IsStart));
        Assert.Equal("Pause", result.Actions[1].Label);
        Assert.True(result.Actions[2].IsSwitch);
    }

    [Theory]
    [InlineData("0", null, null)]
    [InlineData("0|b1", "g2", "b1")]
    [InlineData("b1", "g2", "b1")]
    [InlineData("0|unknown", null, null)]
    public void Build_ResolvesEachTargetForm(string startRawTarget, string groupId, string actionId)
    {
        var result = ProjectGraphBuilder.Build(Groups, GroupById, startRawTarget);

        Assert.Equal((groupId, actionId), (result.StartGroupId, result.StartActionId));
        Assert.Equal(actionId == null ? 0 : 1, result.Actions.Count(a => a.IsStart));
    }
}
