/*
 * Produces license-style keys. A cryptographic random generator draws a 10-character seed from 36
 * uppercase letters and digits, and eight derivation methods each turn such a seed into a
 * different 10-character key. Each derived character takes three or four seed characters as their
 * UTF-16 code values, mixes them with one of four arithmetic formulas, and shrinks the result with
 * a paired reducer until it indexes the same 36-character alphabet. The derivations are
 * deterministic, so the same seed always yields the same eight keys, and a seed need not come from
 * this class. Callers reach the methods through the lazily created shared instance.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class CDKeyManager
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static CDKeyManager _cdkeyManager;
    /// <summary>
    /// The 36 symbols are the letters at indices 0 to 25 and the digits 0 to 9 at 26 to 35. Both
    /// seed generation and every derived character index into this string.
    /// </summary>
    private readonly string _cdkeyArr = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

    /// <summary>
    /// Constructs the instance on first access; later reads return the same object.
    /// </summary>
    public static CDKeyManager Instance
    {
        get
        {
            if (_cdkeyManager == null)
            {
                _cdkeyManager = new CDKeyManager();
            }
            return _cdkeyManager;
        }
    }

    /// <summary>
    /// Builds a 10-character random seed from one cryptographically random byte per character,
    /// drawing again whenever the byte would bias the result.
    /// </summary>
    public string CreateOneCDKeyNumber()
    {
        StringBuilder str = new StringBuilder();
        RandomNumberGenerator rng = RandomNumberGenerator.Create();
        byte[] buffer = new byte[1];
        // 256 % 36 is 4, so limit is 252. Bytes 252 to 255 are rejected, which leaves exactly 7
        // byte values for each of the 36 symbols, so every symbol is equally likely.
        int limit = 256 - 256 % _cdkeyArr.Length;
        for (int i = 0; i < 10; i++)
        {
            do
            {
                rng.GetBytes(buffer);
            } while (buffer[0] >= limit);
            int num = buffer[0] % _cdkeyArr.Length;
            str.Append(_cdkeyArr[num]);
        }

        return str.ToString();
    }

    /// <summary>
    /// 获取CDKEY
    /// </summary>
    public string GetFirstCDKey(string str)
    {
        // The seed must have at least 10 characters, since indices 0 to 9 are read. A shorter
        // string throws IndexOutOfRangeException, and characters beyond the tenth are ignored. The
        // same holds for every derivation method below.
        StringBuilder strKey = new StringBuilder();

        // Each append yields one output character, so ten appends give a 10-character key. The
        // chosen seed positions and helpers are what make this key differ from the others.
        strKey.Append(CreateOneLetter(str[0], str[3], str[5]));
        strKey.Append(CreateOneLetter(str[1], str[2], str[9]));
        strKey.Append(CreateOneLetter(str[9], str[4], str[0]));
        strKey.Append(CreateOneLetter(str[6], str[8], str[3]));
        strKey.Append(CreateOneLetter(str[2], str[0], str[4]));
        strKey.Append(CreateOneLetter(str[7], str[4], str[1]));

        strKey.Append(CreateProjectOne(str[4], str[8], str[2]));
        strKey.Append(CreateOneLetter(str[7], str[8], str[5]));
        strKey.Append(CreateOneLetter(str[3], str[3], str[3]));        
        strKey.Append(CreateOneLetter(str[6], str[9], str[6]));

        return strKey.ToString();
    }

    /// <summary>
    /// Leans mostly on CreateProjectOne, whose reducer never returns the letters A to D, so this
    /// key rarely contains them.
    /// </summary>
    public string GetSecondCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateProjectOne(str[3], str[2], str[5]));
        strKey.Append(CreateProjectOne(str[4], str[8], str[2]));
        strKey.Append(CreateProjectOne(str[1], str[4], str[7]));
        strKey.Append(CreateOneLetter(str[6], str[2], str[5]));        
        strKey.Append(CreateProjectOne(str[0], str[6], str[9]));
        strKey.Append(CreateProjectOne(str[4], str[2], str[7]));

        strKey.Append(CreateProjectOne(str[3], str[4], str[1]));
        strKey.Append(CreateProjectOne(str[1], str[8], str[5]));
        strKey.Append(CreateOneLetter(str[3], str[8], str[0]));        
        strKey.Append(CreateProjectOne(str[6], str[0], str[2]));

        return strKey.ToString();
    }

    /// <summary>
    /// Mixes the three-input formulas with the four-input CreateProjectTwo.
    /// </summary>
    public string GetThirdCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateOneLetter(str[9], str[4], str[6]));
        strKey.Append(CreateProjectTwo(str[4], str[8], str[3], str[0]));
        strKey.Append(CreateProjectOne(str[4], str[3], str[0]));
        strKey.Append(CreateProjectTwo(str[7], str[7], str[5], str[4]));
        strKey.Append(CreateProjectTwo(str[8], str[1], str[4], str[3]));
        strKey.Append(CreateOneLetter(str[6], str[8], str[2]));        

        strKey.Append(CreateProjectTwo(str[3], str[6], str[9], str[0]));
        strKey.Append(CreateProjectTwo(str[1], str[4], str[7], str[3]));
        strKey.Append(CreateProjectOne(str[8], str[1], str[0]));
        strKey.Append(CreateProjectTwo(str[8], str[5], str[0], str[9]));

        return strKey.ToString();
    }

    public string GetFourthCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateOneLetter(str[9], str[3], str[7]));
        strKey.Append(CreateProjectThree(str[4], str[5], str[0], str[9]));
        strKey.Append(CreateProjectOne(str[8], str[1], str[7]));
        strKey.Append(CreateProjectThree(str[5], str[8], str[2], str[0]));
        strKey.Append(CreateProjectTwo(str[2], str[4], str[6], str[8]));
        strKey.Append(CreateProjectOne(str[1], str[5], str[7]));

        strKey.Append(CreateProjectThree(str[1], str[3], str[5], str[7]));
        strKey.Append(CreateProjectThree(str[8], str[4], str[9], str[3]));
        strKey.Append(CreateProjectTwo(str[5], str[2], str[5], str[7]));
        strKey.Append(CreateProjectOne(str[6], str[6], str[6]));

        return strKey.ToString();
    }

    /// <summary>
    /// The fifth, sixth and seventh keys call the same helpers in the same order and differ only in
    /// which seed positions feed each character.
    /// </summary>
    public string GetFifthCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateOneLetter(str[4], str[9], str[7]));
        strKey.Append(CreateProjectTwo(str[8], str[4], str[6], str[2]));
        strKey.Append(CreateProjectThree(str[2], str[0], str[1], str[6]));
        strKey.Append(CreateProjectThree(str[1], str[0], str[1], str[0]));        
        strKey.Append(CreateProjectOne(str[3], str[2], str[7]));        
        strKey.Append(CreateProjectTwo(str[1], str[9], str[9], str[3]));
                
        strKey.Append(CreateProjectThree(str[0], str[7], str[1], str[3]));
        strKey.Append(CreateOneLetter(str[3], str[2], str[7]));        
        strKey.Append(CreateProjectTwo(str[2], str[0], str[0], str[0]));        
        strKey.Append(CreateProjectThree(str[2], str[0], str[4], str[8]));

        return strKey.ToString();
    }

    public string GetSixCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateOneLetter(str[2], str[9], str[7]));
        strKey.Append(CreateProjectTwo(str[8], str[7], str[6], str[2]));
        strKey.Append(CreateProjectThree(str[2], str[0], str[3], str[6]));
        strKey.Append(CreateProjectThree(str[1], str[0], str[3], str[0]));        
        strKey.Append(CreateProjectOne(str[3], str[2], str[2]));        
        strKey.Append(CreateProjectTwo(str[1], str[9], str[5], str[3]));
                
        strKey.Append(CreateProjectThree(str[0], str[7], str[4], str[3]));
        strKey.Append(CreateOneLetter(str[3], str[2], str[3]));        
        strKey.Append(CreateProjectTwo(str[2], str[0], str[1], str[0]));       
        strKey.Append(CreateProjectThree(str[2], str[0], str[3], str[8]));

        return strKey.ToString();
    }

    public string GetSevenCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateOneLetter(str[4], str[9], str[7]));
        strKey.Append(CreateProjectTwo(str[8], str[6], str[6], str[2]));
        strKey.Append(CreateProjectThree(str[2], str[8], str[1], str[6]));
        strKey.Append(CreateProjectThree(str[1], str[4], str[1], str[0]));        
        strKey.Append(CreateProjectOne(str[3], str[7], str[7]));        
        strKey.Append(CreateProjectTwo(str[1], str[7], str[9], str[3]));
                
        strKey.Append(CreateProjectThree(str[0], str[9], str[1], str[3]));
        strKey.Append(CreateOneLetter(str[3], str[8], str[7]));        
        strKey.Append(CreateProjectTwo(str[2], str[7], str[0], str[0]));        
        strKey.Append(CreateProjectThree(str[2], str[3], str[4], str[8]));

        return strKey.ToString();
    }

    /// <summary>
    /// Uses its own helper order, opening with CreateProjectOne instead of CreateOneLetter.
    /// </summary>
    public string GetEighthCDKey(string str)
    {
        StringBuilder strKey = new StringBuilder();

        strKey.Append(CreateProjectOne(str[6], str[9], str[7]));
        strKey.Append(CreateProjectThree(str[4], str[6], str[3], str[2]));
        strKey.Append(CreateProjectTwo(str[8], str[8], str[3], str[6]));
        strKey.Append(CreateProjectTwo(str[3], str[4], str[5], str[0]));        
        strKey.Append(CreateOneLetter(str[8], str[7], str[7]));        
        strKey.Append(CreateProjectThree(str[8], str[7], str[2], str[3]));
                
        strKey.Append(CreateProjectThree(str[5], str[9], str[4], str[3]));
        strKey.Append(CreateOneLetter(str[9], str[8], str[7]));        
        strKey.Append(CreateProjectThree(str[4], str[7], str[8], str[0]));        
        strKey.Append(CreateProjectTwo(str[1], str[3], str[4], str[8]));

        return strKey.ToString();
    }

    /// <summary>
    /// Combines three character codes as (a + b) * c. With the seed "AAAAAAAAAA" every code is 65,
    /// giving 130 * 65 = 8450, which CalculateOneLetter halves eight times down to 33, the digit 7.
    /// </summary>
    char CreateOneLetter(int a, int b, int c)
    {
        int d = (a + b) * c;
        return CalculateOneLetter(d);
    }

    /// <summary>
    /// Computes a * b + b * c. For three 'A's that is 4225 + 4225 = 8450, reduced through 1694,
    /// 342, 72 and 18 to 'S'.
    /// </summary>
    char CreateProjectOne(int a, int b, int c)
    {
        int d = a * b + b * c;
        return CalculateLetterSecond(d);
    }

    /// <summary>
    /// Computes (a + b) * c + d * b. Four 'A's give 8450 + 4225 = 12675, reduced through 2113, 353,
    /// 60 and 11 to 'L'.
    /// </summary>
    char CreateProjectTwo(int a, int b, int c, int d)
    {
        int e = (a + b) * c + d * b;
        return CalculateLetterThired(e);
    }

    /// <summary>
    /// Computes (a + b + c) * d + (b + c) * a. Four 'A's give 12675 + 8450 = 21125, which
    /// CalculateLetterFourth takes down over eleven steps to 30, the digit 4.
    /// </summary>
    char CreateProjectThree(int a, int b, int c, int d)
    {
        int e = (a + b + c) * d + (b + c) * a;
        return CalculateLetterFourth(e);
    }

    char CalculateOneLetter(int a)
    {
        // Each reducer applies its step at least once, even when the input is already below 36,
        // and then recurses until the value fits the alphabet; integer division truncates. Halving
        // shrinks any positive value, so this recursion ends.
        a = a / 2;

        if (a < _cdkeyArr.Length)
        {
            return _cdkeyArr[a];
        }

        return CalculateOneLetter(a);
    }

    char CalculateLetterSecond(int a)
    {
        // Adding 4 after dividing by 5 keeps the result at 4 or more for non-negative input, so
        // this reducer returns only indices 4 to 35, E through the digit 9. For any value of 36 or
        // more, a / 5 + 4 is smaller than a, so the recursion ends.
        a = a / 5 + 4;

        if (a < _cdkeyArr.Length)
        {
            return _cdkeyArr[a];
        }

        return CalculateLetterSecond(a);
    }

    char CalculateLetterThired(int a)
    {
        // (a + 8) / 6 is smaller than a for any a of 2 or more, so values of 36 and above keep
        // shrinking until one falls below 36.
        a = (a + 8) / 6;
        if (a < _cdkeyArr.Length)
        {
            return _cdkeyArr[a];
        }
        return CalculateLetterThired(a);
    }

    char CalculateLetterFourth(int a)
    {
        // For large a the step gives about 8a / 15, roughly halving the value each time. At 36 it
        // already drops to 11 + 12 = 23, which ends the recursion.
        a = (a + 23) / 5 + a / 3;
        if (a < _cdkeyArr.Length)
        {
            return _cdkeyArr[a];
        }
        return CalculateLetterFourth(a);
    }
}
