// The libraries' sample scenes: audio assistant scenes, input validators, dropdown sample.
using KanKikuchi.AudioManager;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SampleTests
{
    [Fact]
    public void ButtonSwitchesBetweenTheAssistantScenesWithTheirBgm()
    {
        // The first click on Button moves from AssistantSample1 to AssistantSample2, whose BGM
        // then plays.
        Run.Play("scene AssistantSample1", "wait 2", "click Button", "wait 2");
        Assert.Equal("AssistantSample2", SceneManager.GetActiveScene().name);
        Assert.Equal(new[] { "AssistantSample2_BGM" }, BGMManager.Instance.GetCurrentAudioNames());
        // A second click goes back to the first scene.
        Host.Command("click Button");
        Assert.Equal("AssistantSample1", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("DigitField", "a1b2c3 4x5", "12345")]
    [InlineData("PhoneField", "55a5123b4567", "(555) 123-4567")]
    [InlineData("PhoneField", "abc", "")]
    public void ValidatorsKeepDigitsAndFormatPhoneNumbers(string field, string typed, string text)
    {
        // The digit field keeps only digits; the phone field formats ten digits, so "55a5123b4567"
        // gives 5551234567, which becomes "(555) 123-4567", and "abc" gives "".
        var output = Run.Play("scene TMP_DropdownSample", "wait 2", "type " + field + " " + typed);
        Assert.Equal(text, GameObject.Find(field).GetComponent<TMP_Text>().text);
        // The sample also prints the field name with its new text.
        Assert.Contains(field + ": " + text, output);
    }

    [Theory]
    [InlineData(1, "Selected values:\n2 - 1")]
    [InlineData(-1, "Error: Please make a selection")]
    public void DropdownSampleShowsBothValuesOrTheError(int withPlaceholder, string text)
    {
        // Choosing 2 and 1 prints "2 - 1"; -1 leaves the placeholder dropdown without a choice, so
        // the error shows.
        Run.Play("scene TMP_DropdownSample", "wait 2", "select DropdownWithoutPlaceholder 2", "select DropdownWithPlaceholder " + withPlaceholder, "click Button");
        Assert.Equal(text, GameObject.Find("Text").GetComponent<TMP_Text>().text);
    }
}
