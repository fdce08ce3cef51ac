/*
 * Builds the live-monitoring view for three ports from a single snapshot delegate, giving each
 * port a section of ten counter tiles and five trend signals. Every tile and signal captures its
 * port and counter index and calls ReadCounter when asked for a value, so each read fetches the
 * array again. A null or too-short array yields null values, and only the error counters can mark
 * a tile Bad.
 */
using System;
using EvtenexConf.Core;
using EvtenexConf.Core.Live;

namespace BufferASConfig
{
    // Live surface for the Buffer AS monitor: 3 ports x 10 counters.
    internal static class BufferLive
    {
        public const int Score = 0x0;
        public const int CrcOk = 0x1;
        public const int MsgValid = 0x2;
        public const int CrcError = 0x3;
        public const int Overrun = 0x4;
        public const int Framing = 0x5;
        public const int MsgInvalid = 0x6;
        public const int BytesOk = 0x7;
        public const int MsgTimeout = 0x8;
        public const int MinBit = 0x9;

        // Localised via Strings (compiled resources).
        private static string CounterName(int i)
        {
            // Any index without its own case, including out-of-range ones, falls through to the
            // MinBit name.
            switch (i)
            {
                case Score: return Strings.Cnt_Score;
                case CrcOk: return Strings.Cnt_CRCOK;
                case MsgValid: return Strings.Cnt_MsgValid;
                case CrcError: return Strings.Cnt_CRCError;
                case Overrun: return Strings.Cnt_ORR;
                case Framing: return Strings.Cnt_FRA;
                case MsgInvalid: return Strings.Cnt_MsgInvalid;
                case BytesOk: return Strings.Cnt_BytesOK;
                case MsgTimeout: return Strings.Cnt_MsgTimeout;
                default: return Strings.Cnt_MinBit;
            }
        }

        private static bool IsErrorCounter(int i)
        {
            // Five of the ten counters count as errors; Score, CrcOk, MsgValid, BytesOk and MinBit
            // never raise severity.
            return i == CrcError || i == Overrun || i == Framing || i == MsgInvalid || i == MsgTimeout;
        }

        public static LiveDefinition Build(Func<ushort[]> counters, Func<bool> live)
        {
            var d = new LiveDefinition
            {
                IsLive = live,
                NotLiveHint = () => ChromeText.Get("LiveStateNoDataConnect"),
            };

            // Tile display order differs from slot order, and each of the ten indices appears
            // exactly once.
            int[] tileOrder = { Score, MsgValid, MsgInvalid, CrcError, MsgTimeout, Framing, Overrun, CrcOk, BytesOk, MinBit };

            for (int p = 0; p < 3; p++)
            {
                // A for-loop variable is shared across iterations, so without this copy every
                // closure would see port 3 after the loop ends.
                int port = p;
                // Port numbers are shown one-based, so index 0 displays as port 1.
                string portName = string.Format(Strings.Cnt_Port, port + 1);
                var sec = new LiveSection { Title = portName, Style = LiveTileStyle.PlainValue };
                foreach (int i in tileOrder)
                {
                    int idx = i;
                    sec.Tiles.Add(new LiveTile
                    {
                        Title = () => CounterName(idx),
                        Value = () => { var v = ReadCounter(port, idx); return v.HasValue ? v.Value.ToString("N0") : null; },
                        Severity = () =>
                        {
                            // This reads separately from Value, so the two can see different
                            // snapshots; for CrcError, 5 gives Bad while 0 or null gives Ok.
                            var v = ReadCounter(port, idx);
                            return (v.HasValue && IsErrorCounter(idx) && v.Value > 0) ? LiveSeverity.Bad : LiveSeverity.Ok;
                        },
                    });
                }
                d.Sections.Add(sec);

                // A subset of counters is trended, five per port and fifteen in all; a key such as
                // "P2_3" is port index 1 with CrcError, and only Score starts switched on.
                int[] trendOrder = { Score, MsgValid, MsgInvalid, CrcError, MsgTimeout };
                foreach (int i in trendOrder)
                {
                    int idx = i;
                    d.Signals.Add(new TrendSignal
                    {
                        Key = "P" + (port + 1) + "_" + idx,
                        Group = portName,
                        Name = () => portName + " · " + CounterName(idx),
                        Decimals = 0,
                        Read = () => ReadCounter(port, idx),
                        DefaultOn = idx == Score,
                    });
                }
            }
            return d;

            // Snapshot indexed port*10+index (30 slots).
            double? ReadCounter(int port, int index)
            {
                ushort[] c = counters();
                // Each port owns ten consecutive slots, so the third port's MinBit is 2*10+9 =
                // slot 29.
                int slot = port * 10 + index;
                if (c == null || slot >= c.Length) return null;
                return c[slot];
            }
        }
    }
}
