/*
 * Provides two input validators for TextMesh Pro fields. Each receives the current text, caret
 * position and typed character, may change text and pos through ref, and returns the character to
 * accept or the null character to reject. One accepts digits only; the other builds up to ten
 * digits into a bracketed phone-number layout.
 */
using System;


namespace TMPro
{
    [Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function for numeric values.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Digits are appended at the end of the text whatever pos is, and pos moves one place.
            if (ch >= '0' && ch <= '9')
            {
                text += ch;
                pos += 1;
                return ch;
            }

            return (Char)0;
        }
    }

    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function for phone number values.
        public override char Validate(ref string text, ref int pos, char ch)
        {
            UnityEngine.Debug.Log("Trying to validate...");
            // Anything but a digit is rejected before the text is touched.
            if (ch < '0' || ch > '9') return (Char)0;

            int length = text.Length;

            // Only the case equal to the current length appends, but every case passed sets pos,
            // so pos ends at the last case reached. For example, "(12" has length 3, so case 3
            // adds the digit and ") ", giving "(123) " with pos 6.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length) text = "(" + ch.ToString();
                        pos = 2; break;
                    case 1:
                        if (i == length) text += ch.ToString();
                        pos = 2; break;
                    case 2:
                        if (i == length) text += ch.ToString();
                        pos = 3; break;
                    case 3:
                        if (i == length) text += ch.ToString() + ") ";
                        pos = 6; break;
                    case 4:
                        // Length 4 means three digits with no closing bracket yet, so the bracket
                        // and space go before the digit.
                        if (i == length) text += ") " + ch.ToString();
                        pos = 7; break;
                    case 5:
                        if (i == length) text += " " + ch.ToString();
                        pos = 7; break;
                    case 6:
                        if (i == length) text += ch.ToString();
                        pos = 7; break;
                    case 7:
                        if (i == length) text += ch.ToString();
                        pos = 8; break;
                    case 8:
                        // Length 8, as in "(123) 45", gets the digit plus a dash: "(123) 456-",
                        // pos 10.
                        if (i == length) text += ch.ToString() + "-";
                        pos = 10; break;
                    case 9:
                        if (i == length) text += "-" + ch.ToString();
                        pos = 11; break;
                    case 10:
                        if (i == length) text += ch.ToString();
                        pos = 11; break;
                    case 11:
                        if (i == length) text += ch.ToString();
                        pos = 12; break;
                    case 12:
                        if (i == length) text += ch.ToString();
                        pos = 13; break;
                    case 13:
                        if (i == length) text += ch.ToString();
                        pos = 14; break;
                }
            }

            // At length 14 or more no case appends, so the text is unchanged and pos is 14, yet
            // the digit is still returned.
            return ch;
        }
    }
}
