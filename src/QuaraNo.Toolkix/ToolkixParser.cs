/*
 * Turns a postal code plus free text holding street, house number and suffix into a KixModel
 * through three chained Set overloads. The two-argument Set separates street text from the number
 * part, using the RiskyKix entry for the postal code to recognise numbers that belong to the
 * street. The three-argument Set splits number from suffix, and the four-argument Set normalises
 * each part and sets the status. Each stage normalises the postal code again and yields
 * InvalidZipcode when it fails PostalcodeMatch. RiskyKix parses one resource line into groups of
 * numbers and reports which group a value falls in.
 */
using System;
using System.Collections.Generic;

namespace QuaraNo.Common.Toolkix
{
    /// <summary>
    /// One riskkix line: a postal code and groups of numbers that Set treats as street text instead
    /// of as the house number.
    /// </summary>
    public class RiskyKix
    {
        private string _postcode;
        /// <summary>
        /// Each inner list is one group of alternative values; Set lets each group consume at most
        /// one number.
        /// </summary>
        private List<List<int>> _matchlists = new List<List<int>>();

        public RiskyKix(string riskystr)
        {
            this.Parse(riskystr);
        }

        public string Postcode
        {
            get
            {
                return this._postcode;
            }
        }

        /// <summary>
        /// Expects six postal-code characters, one skipped separator, then values each ended by
        /// '/', with '&amp;' closing a group. "1234AB 1940/&amp;1945/" gives groups [1940] and
        /// [1945]; "1234AB 12/14/" gives one group [12,14]. Text after a group's last '/' is
        /// dropped, empty groups are not kept, and a line under six characters or a non-numeric
        /// value throws.
        /// </summary>
        void Parse(string riskystr)
        {
            this._postcode = riskystr.Substring(0, 6);
            int start = 7;
            int val = 0;
            List<int> matchlist = null;

            for (int i = start; i < riskystr.Length; i++)
            {
                switch (riskystr[i])
                {
                    case '&':
                        if (matchlist != null)
                        {
                            if (matchlist.Count > 0)
                                _matchlists.Add(matchlist);
                        }
                        matchlist = null;
                        start = i + 1;
                        break;

                    case '/':
                        if (matchlist == null)
                            matchlist = new List<int>();

                        val = Convert.ToInt32(riskystr.Substring(start, (i - start)));
                        matchlist.Add(val);

                        start = i + 1;
                        break;
                }
            }


            // Adds the last group when the line does not end with '&'.
            if (matchlist != null)
            {
                if (matchlist.Count > 0)
                    _matchlists.Add(matchlist);
            }
        }

        /// <summary>
        /// With groups [12,14] and [20], 14 gives 0, 20 gives 1 and 5 gives -1; the first group
        /// holding the value wins.
        /// </summary>
        public int Match(int val)
        {
            int idx = 0;

            foreach (List<int> list in this._matchlists)
            {
                foreach (int i in list)
                {
                    if (i == val)
                        return idx;
                }
                idx++;
            }
            return -1;
        }

        /// <summary>
        /// Counts only non-empty groups; Set sizes its used-group flags from it.
        /// </summary>
        public int Count
        {
            get
            {
                return this._matchlists.Count;
            }
        }
    }
}

namespace QuaraNo.Common.Toolkix
{
    public class Toolkix : ToolkixBase
    {
        private ToolkixResult _response;
        private KixModel _kix = new KixModel();

        public Toolkix()
        {
        }

        public ToolkixResult Response
        {
            get
            {
                return this._response;
            }
            set
            {
                this._response = value;
            }
        }

        public void Clear()
        {
            this._kix.Clear();
        }

        /// <summary>
        /// Case-insensitive linear scan returning the first entry for this postal code, or null.
        /// </summary>
        public RiskyKix GetRiskyKix(string Postcode)
        {
            foreach (RiskyKix m_kix in this.GetRiskyKix())
            {
                if (string.Equals(m_kix.Postcode, Postcode, StringComparison.OrdinalIgnoreCase))
                    return m_kix;
            }
            return null;
        }

        /// <summary>
        /// Removes all whitespace, then requires exactly six characters: four digits not starting
        /// with 0, with a letter sixth; anything else gives an empty string. " 1234 ab" becomes
        /// "1234ab", while "0123AB" and "1234ABC" give empty. Case is kept, and the fifth character
        /// is checked only by the PostalcodeMatch call that callers make next.
        /// </summary>
        public string NormalizePC(string Postcode)
        {
            if (string.IsNullOrEmpty(Postcode))
                return string.Empty;

            string s = "";
            for (var i = 0; i < Postcode.Length; i++)
            {
                var LCharPC = Postcode[i];
                if (!char.IsWhiteSpace(LCharPC))
                    s += LCharPC;
            }

            // 6 Karakter formaat (1234AA) of 7 karakter formaat (1234 AA)
            if(s.Length >= 6)
            {
                // 4 cijfers verplicht.
                for(var i = 0; i < 4; i++)
                {
                    if(i == 0 && s[i] == '0')
                        return string.Empty;
                    if (!char.IsDigit(s[i]))
                        return string.Empty;
                }
                // PC eindigt op letter
                if (!char.IsLetter(s[5]))
                    return string.Empty;
            }
            else
                return string.Empty;

            if (s.Length != 6)
                return string.Empty;
            return s;
        }

        /// <summary>
        /// Keeps letters and digits only and stops at six, so "abc-defgh" becomes "abcdef".
        /// </summary>
        public string NormalizeToevoeging(string toevoeging)
        {
            if (toevoeging == null)
                return string.Empty;

            string t = string.Empty;
            for (var i = 0; i < toevoeging.Length; i++)
            {
                if (char.IsLetterOrDigit(toevoeging[i]))
                    t += toevoeging[i];
                if (t.Length >= 6)
                    break;
            }
            return t;
        }

        /// <summary>
        /// Skips leading spaces and zeros, then takes digits up to the first non-digit: " 007b"
        /// gives "7", while "0" and "A12" give empty.
        /// </summary>
        public string NormalizeHuisnr(string huisnr)
        {
            if (huisnr == null)
                return string.Empty;

            string t = string.Empty;
            bool HuisnrGevonden = false;

            for (var i = 0; i < huisnr.Length; i++)
            {
                if (!HuisnrGevonden && huisnr[i] == ' ')
                    continue;
                if (!HuisnrGevonden && !char.IsDigit(huisnr[i]))
                    break;

                // skip eventuele voorloopnullen bij straatnummer
                if (!HuisnrGevonden && huisnr[i] == '0')
                    continue;

                if (!char.IsDigit(huisnr[i]))
                    break;
                t += huisnr[i];
                HuisnrGevonden = true;
            }
            return t;
        }

        public KixModel Set(string Postcode, string strhnrtoev)
        {
            var LStraat = string.Empty;
            var LToevoegen = string.Empty;

            Postcode = this.NormalizePC(Postcode);
            if (!ToolkixGlobal.PostalcodeMatch(Postcode))
                return new KixModel() { Status = KixStatus.InvalidZipcode };

            var strt = strhnrtoev.ToUpper();
            bool foundTO = false;

            // Prefix (no spaces)
            if (strt.StartsWith("TO ", StringComparison.OrdinalIgnoreCase) ||
                    strt.StartsWith("T/O ", StringComparison.OrdinalIgnoreCase) ||
                    strt.StartsWith("T.O. ", StringComparison.OrdinalIgnoreCase) ||
                    strt.StartsWith("TEGENOVER ", StringComparison.OrdinalIgnoreCase))
            {
                foundTO = true;
            }
            else
            // Anytime
            if (strt.Contains("T/O") ||
                  strt.Contains("T.O.") ||
                  strt.Contains(" TEGENOVER") )
            {
                foundTO = true;
            }
            else
            {
                // A bare " TO" counts only when text follows it that is not just an integer.
                // "PLEIN 3 TO 5" stays splittable because " 5" parses, while "HOEK TO KERK" is
                // marked. Only the first occurrence is tested.
                int LPos = strt.IndexOf(" TO", StringComparison.OrdinalIgnoreCase);
                if (LPos >= 0 && LPos < strt.Length - 3 && !int.TryParse(strt.Substring(LPos + 3), out _))
                    foundTO = true;
            }

            // With a marker, the whole input becomes the street and the number part stays empty,
            // so the model gets no house number or suffix.
            if (foundTO)
            {
                LStraat = strhnrtoev;
                LToevoegen = string.Empty;
            }
            else
            {
                var rk = GetRiskyKix(Postcode);

                // Stays empty when the postal code has no riskkix entry; the first digit run after
                // a non-digit is then the house number.
                bool[] foundMatches = new bool[0];
                if (rk != null)
                {
                    foundMatches = new bool[rk.Count];
                    for (int j = 0; j < foundMatches.Length; j++)
                        foundMatches[j] = false;
                }

                bool foundNonDigit = false;
                int startpos_huisnr = -1;
                int tmp_startpos_huisnr = 0;
                // Digits before the first non-digit are skipped. Each later digit run that hits a
                // still-unused risky group counts as street text and is jumped over.
                for (int i = 0; i < strhnrtoev.Length; i++)
                {
                    if (char.IsDigit(strhnrtoev[i]))
                    {
                        if (!foundNonDigit)
                            continue;
                        bool isHuisnr = true;
                        int j = i;
                        while (j < strhnrtoev.Length && char.IsDigit(strhnrtoev[j]))
                        {
                            j++;
                        }

                        if (rk != null)
                        {
                            // A run beyond the Int32 range makes Convert.ToInt32 throw
                            // OverflowException.
                            int val = Convert.ToInt32(strhnrtoev.Substring(i, j - i));
                            int idx = rk.Match(val);
                            // A value whose group is already used becomes the house number, so
                            // "LAAN 1940 1940" with group [1940] keeps the second 1940 as the
                            // number.
                            if (idx >= 0 && foundMatches[idx] == false)
                            {
                                tmp_startpos_huisnr = i;
                                // Jumping to j and letting the loop add one also skips the
                                // character that ended the run.
                                i = j;
                                isHuisnr = false;
                                foundMatches[idx] = true;
                            }
                        }
                        if (!isHuisnr)
                            continue;
                        // With groups [1940] and [1945], "LAAN 1940 1945 12" consumes both years.
                        // The number starts at index 15, giving street "LAAN 1940 1945" and number
                        // part "12".
                        startpos_huisnr = i;
                        break;
                    }
                    foundNonDigit = true;
                }

                // If every later run was risky, the last one becomes the number: "LAAN 1940 1945"
                // splits into "LAAN 1940" and "1945".
                if (startpos_huisnr == -1)
                    startpos_huisnr = tmp_startpos_huisnr;

                // Zero means no usable run, as in "KERKSTRAAT" or "12 A" with the number first;
                // both parts then stay empty.
                if (startpos_huisnr == 0)
                    startpos_huisnr = -1;

                if (startpos_huisnr >= 0 && startpos_huisnr < strhnrtoev.Length)
                {
                    LStraat = strhnrtoev.Substring(0, startpos_huisnr).Trim();
                    LToevoegen = strhnrtoev.Substring(startpos_huisnr).Trim();
                }
            }
            return this.Set(Postcode, LStraat, LToevoegen);
        }

        /// <summary>
        /// Splits at the first inner space, else '-', else '/', dropping the separator. Failing
        /// those, a plain integer stays whole; otherwise the split falls at the first non-digit.
        /// "12 A", "12-A" and "12A" all give "12" and "A", while "A12" gives no number and suffix
        /// "A12". AB and WW become a suffix with no number.
        /// </summary>
        public KixModel Set(string Postcode, string Straat, string HuisnrToevoeging)
        {
            string strHuisnr = string.Empty;
            string strtoevoeging = string.Empty;

            HuisnrToevoeging = HuisnrToevoeging.Trim();
            switch (HuisnrToevoeging)
            {
                case "AB":
                    strHuisnr = string.Empty;
                    strtoevoeging = "AB";
                    break;

                case "WW":
                    strHuisnr = string.Empty;
                    strtoevoeging = "WW";
                    break;

                default:
                    {
                        bool foundNonDigit = false, foundSeparator = false;

                        var toevoeging_pos = HuisnrToevoeging.IndexOf(" ", StringComparison.OrdinalIgnoreCase);
                        // A separator at either end does not count, so "12-" falls through to the
                        // later checks.
                        if (toevoeging_pos > 0 && toevoeging_pos < HuisnrToevoeging.Length - 1)
                        {
                            foundSeparator = true;
                        }
                        else
                        {
                            toevoeging_pos = HuisnrToevoeging.IndexOf("-", StringComparison.OrdinalIgnoreCase);
                            if (toevoeging_pos > 0 && toevoeging_pos < HuisnrToevoeging.Length - 1)
                                foundSeparator = true;
                            else
                            {
                                toevoeging_pos = HuisnrToevoeging.IndexOf("/", StringComparison.OrdinalIgnoreCase);
                                if (toevoeging_pos > 0 && toevoeging_pos < HuisnrToevoeging.Length - 1)
                                    foundSeparator = true;
                                else
                                {
                                    // On success TryParse overwrites toevoeging_pos, but neither
                                    // flag is set, so the whole string becomes the number.
                                    if (!int.TryParse(HuisnrToevoeging, out toevoeging_pos))
                                    {
                                        toevoeging_pos = 0;
                                        for (; toevoeging_pos < HuisnrToevoeging.Length; toevoeging_pos++)
                                        {
                                            if (!char.IsDigit(HuisnrToevoeging[toevoeging_pos]))
                                            {
                                                foundNonDigit = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (foundNonDigit || foundSeparator)
                        {
                            strHuisnr = HuisnrToevoeging.Substring(0, toevoeging_pos).Trim();
                            strtoevoeging = HuisnrToevoeging.Substring(toevoeging_pos + (foundSeparator ? 1 : 0)).Trim();
                        }
                        else
                        {
                            strHuisnr = HuisnrToevoeging.Trim();
                        }
                        break;
                    }
            }

            return this.Set(Postcode, Straat, strHuisnr, strtoevoeging);
        }

        /// <summary>
        /// Builds a fresh model with status OK and fills the parts unless the postal code fails. An
        /// empty Huisnr or Toevoeging leaves that property null. Clear resets only this instance's
        /// own model, not the returned one.
        /// </summary>
        public KixModel Set(string Postcode, string Straat, string Huisnr, string Toevoeging)
        {
            this.Clear();

            
            KixModel m_kix = new KixModel() { Status = KixStatus.OK };
            m_kix.Postcode = this.NormalizePC(Postcode);
            if (!ToolkixGlobal.PostalcodeMatch(m_kix.Postcode))
            {
                m_kix.Status = KixStatus.InvalidZipcode;
                return m_kix;
            }

            m_kix.Straatnaam = Straat;

            if (Huisnr.Length > 0)
            {
                m_kix.Huisnummer = this.NormalizeHuisnr(Huisnr);
            }

            if (Toevoeging.Length > 0)
            {
                m_kix.HuisnummerToevoeging = this.NormalizeToevoeging(Toevoeging);
            }

            return m_kix;
        }

        /// <summary>
        /// Accepts 6 to 18 characters: four digits, two letters, then digits. An upper-case X
        /// returns true at once, leaving the rest unchecked. "1234AB12XA" and "1234AB" pass, while
        /// "1234AB12A" fails, as does a lowercase x. The ref argument is never changed.
        /// </summary>
        public bool IsValidKIX(ref string kix)
        {
            if (kix == null)
                return false;
            if (kix.Length < 6)
                return false;
            if (kix.Length > 18)
                return false;

            for (var i = 0; i < kix.Length; i++)
            {
                if (i >= 0 && i < 4)
                {
                    if (!char.IsDigit(kix[i]))
                        return false;
                }
                else
                if (i >= 4 && i < 6)
                {
                    if (!char.IsLetter(kix[i]))
                        return false;
                }
                else
                {
                    if (kix[i] == 'X')
                        return true;

                    if (!char.IsDigit(kix[i]))
                        return false;
                }
            }
            return true;
        }
    }
}
