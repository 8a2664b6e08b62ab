/*
 * Offers two text formatters through a lazily created singleton: seconds as minutes:seconds, and
 * large counts shortened with a suffix.
 */
using UnityEngine;

public class NumberCol : Singleton<NumberCol>
{
    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }

    /// <summary>
    /// The minutes are not capped at 59: 125 gives "02:05" and 6000 gives "100:00". The result is
    /// also kept in the fenmiao field.
    /// </summary>
    public string FenMiao(int num)
    {
        this.fen = num / 60;
        this.miao = num % 60;
        this.fenmiao = string.Format("{0:D2}:{1:D2}", this.fen, this.miao);
        return this.fenmiao;
    }

    /// <summary>
    /// Values below 1000 print whole, for example 999 gives "999". Larger values are divided by the
    /// tier's power of 1000 and printed with two decimals in the current culture, so 1500 gives
    /// "1.50K" and 2500000 gives "2.50M".
    /// </summary>
    public string NumberFormat(ulong value)
    {
        string text = "0";
        if (value < 1000UL)
        {
            text = value.ToString();
        }
        else if (value < 1000000UL)
        {
            text = (value / 1000.0).ToString("f2") + "K";
        }
        else if (value < 1000000000UL)
        {
            text = (value / 1000000.0).ToString("f2") + "M";
        }
        else if (value < 1000000000000UL)
        {
            text = (value / 1000000000.0).ToString("f2") + "B";
        }
        else if (value < 1000000000000000UL)
        {
            text = (value / 1000000000000.0).ToString("f2") + "T";
        }
        else if (value < 1000000000000000000UL)
        {
            text = (value / 1000000000000000.0).ToString("f2") + "aa";
        }
        else if (value < 1000000000000000000000.0)
        {
            text = (value / 1000000000000000000.0).ToString("f2") + "bb";
        }
        else
        {
            text = (value / 1000000000000000000000.0).ToString("f2") + "cc";
        }
        return text;
    }

    private int fen;

    private int miao;

    private string fenmiao;
}
