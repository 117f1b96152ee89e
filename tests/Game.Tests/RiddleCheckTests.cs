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

    // Spaces around or between the typed words are not words; a blank answer still fails.
    [Fact]
    public void ExtraSpacesInTheAnswerAreIgnored()
    {
        Assert.True(FuzzyString.InLimits(" piano ", "piano", 2));
        Assert.True(FuzzyString.InLimits("grand  piano", "grand piano", 2));
        Assert.False(FuzzyString.InLimits("  ", "piano", 2));
    }
}
