using Assets.Scripts.Misc;
using Xunit;

public class RiddleCheckTests
{
    // The riddle check: the typed answer, lower-cased, against the stored answer with 2 edits allowed.
    [Fact]
    public void TypoWithinTwoEditsPassesAndAnotherWordFails()
    {
        Assert.True(FuzzyString.InLimits("a pianno", "a piano", 2));
        Assert.True(FuzzyString.InLimits("a clok", "a clock", 2));
        Assert.False(FuzzyString.InLimits("a guitar", "a piano", 2));
    }

    [Fact]
    public void EveryTypedWordMustMatchAWordOfTheAnswer()
    {
        Assert.True(FuzzyString.InLimits("piano", "a piano", 2));
        Assert.False(FuzzyString.InLimits("a piano keyboard", "a piano", 2));
    }
}
