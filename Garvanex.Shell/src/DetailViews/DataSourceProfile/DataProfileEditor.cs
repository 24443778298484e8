/*
 * Turns raw sample bytes from a POS terminal into preview text, and holds the rules that cut that
 * text into transactions. Every reading setting (code page, line ending, custom text,
 * non-printable handling) goes through SetAndRead, which decodes the whole of _data into _text
 * again, so the preview always matches the current settings; SetData and AppendData re-read the
 * same way. Load fills the fields directly and reads once at the end, and Save writes the settings
 * and the non-empty rule texts back to a DataSourceProfilePosConfig. CountTransactions and the
 * rule texts taken from the preview selection both work on _text, so rules must match the text as
 * shown, not the raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Bindings.Commands.Generic;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.DataSourceProfile
{
    /// <summary>
    /// The separators a POS terminal ends its lines with; Custom takes the text of
    /// <see cref="DataProfileEditor.CustomLineEnding"/>.
    /// </summary>
    public enum LineEndingType
    {
        CrLf,
        Lf,
        Cr,
        Custom,
    }

    /// <summary>
    /// How a POS profile reads its terminal's bytes (code page, line ending, non-printable characters)
    /// and the rules that cut them into transactions; <see cref="Text"/> is the sample data as the
    /// profile reads it, one line a paragraph.
    /// </summary>
    public class DataProfileEditor : ChangeableViewModel
    {
        /// <summary>
        /// The separators that have a fixed text, the same keys as LineEndingTexts; Custom is left
        /// out because its text comes from CustomLineEnding.
        /// </summary>
        public static readonly ICollection<object> BuiltInLineEndings = new object[] { LineEndingType.CrLf, LineEndingType.Lf, LineEndingType.Cr };

        /// <summary>
        /// Maps each fixed separator to its text. Load looks a stored line ending up here by value
        /// and GetLineEnding by key; Custom has no entry.
        /// </summary>
        private static readonly Dictionary<LineEndingType, string> LineEndingTexts = new Dictionary<LineEndingType, string>
        {
            { LineEndingType.CrLf, "\r\n" },
            { LineEndingType.Lf, "\n" },
            { LineEndingType.Cr, "\r" },
        };

        /// <summary>
        /// Raw bytes as received. It is never null, since SetData swaps null for an empty array, so
        /// HasData and ReadText need no null check.
        /// </summary>
        private byte[] _data = new byte[0];
        private int _codePage;
        private LineEndingType _lineEndingType;
        private string _customLineEnding;
        private bool _removeNonPrintableCharacters;
        /// <summary>
        /// The preview built by ReadText, which is the only place that writes it.
        /// </summary>
        private string _text = string.Empty;
        private string _selectionText;

        public DataProfileEditor()
        {
            // Choices for the line-ending picker, Custom included, each with the caption shown.
            LineEndings = new List<LookupEntry<LineEndingType>>
            {
                new LookupEntry<LineEndingType>(LineEndingType.CrLf, "CR LF"),
                new LookupEntry<LineEndingType>(LineEndingType.Lf, "LF"),
                new LookupEntry<LineEndingType>(LineEndingType.Cr, "CR"),
                new LookupEntry<LineEndingType>(LineEndingType.Custom, "Custom"),
            };
            MappingsViewModel = new MappingsViewModel();
            RegisterSubModel(() => MappingsViewModel);
            // Detection needs bytes to count separators in.
            DetectLineEndingCommand = new HardCommand(DetectLineEnding, () => HasData);
            // Enabled only with a selection, so this command never clears a rule with an empty
            // selection.
            SetRuleTextCommand = new HardCommand<PosConfigRuleFlags>(SetRuleText, _ => !string.IsNullOrEmpty(SelectionText));

            // Custom with an empty or null text is reported on CustomLineEnding. With any other
            // type the custom text is ignored.
            AddValidationRule(() => CustomLineEnding, () => this,
                x => x.LineEndingType != LineEndingType.Custom || !string.IsNullOrEmpty(x.CustomLineEnding),
                x => Resources.GenericValidation_FieldMustContainValue_ErrorFormat);
        }

        public List<LookupEntry<LineEndingType>> LineEndings { get; }

        public MappingsViewModel MappingsViewModel { get; }

        public ICommand DetectLineEndingCommand { get; }

        /// <summary>
        /// Gives the rule of the flag (the parameter) the selected text of the preview.
        /// </summary>
        public ICommand SetRuleTextCommand { get; }

        [TrackChanges]
        public int CodePage
        {
            get => _codePage;
            // Through SetAndRead, a change decodes the sample again at once; the other tracked
            // settings below work the same way.
            set => SetAndRead(ref _codePage, value);
        }

        [TrackChanges]
        public LineEndingType LineEndingType
        {
            get => _lineEndingType;
            // DetectLineEndingCommand also sets this through the setter, so a detected separator
            // re-reads the preview too.
            set => SetAndRead(ref _lineEndingType, value);
        }

        [TrackChanges]
        public string CustomLineEnding
        {
            get => _customLineEnding;
            // Used only while LineEndingType is Custom. An empty value then leaves the data
            // unsplit, as one line.
            set => SetAndRead(ref _customLineEnding, value);
        }

        [TrackChanges]
        public bool RemoveNonPrintableCharacters
        {
            get => _removeNonPrintableCharacters;
            set => SetAndRead(ref _removeNonPrintableCharacters, value);
        }

        public string SelectionText
        {
            get => _selectionText;
            // Filled from the preview's selection; SetRuleText copies it into rules.
            set => SetField2(ref _selectionText, value);
        }

        /// <summary>
        /// The sample data as read with the settings: its lines joined by "\n", characters that do not
        /// print shown as control pictures, or dropped with <see cref="RemoveNonPrintableCharacters"/>.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public string Text => _text;

        /// <summary>
        /// The raw bytes as they came in, which SaveToFile writes out unchanged.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public byte[] Data => _data;

        public bool HasData => _data.Length > 0;

        public IEnumerable<MappingsTableItem> GetMappingsTableItems(PosConfigRuleFlags flags)
        {
            // MappingsViewModel has one item per flag, so this yields a single item.
            return MappingsViewModel.Items.Where(x => x.Flags == flags);
        }

        public void Load(DataSourceProfilePosConfig config)
        {
            // Fields are written directly, not through SetAndRead, so the sample is decoded once
            // at the end instead of once for each setting.
            _codePage = config.CodePage;
            // A stored line ending equal to a fixed text becomes that type. Any other text, null
            // included, finds no match; FirstOrDefault then gives a pair with a null Value, and
            // the type becomes Custom with the stored text. For example "\n" loads as Lf with
            // CustomLineEnding null.
            var builtIn = LineEndingTexts.FirstOrDefault(x => x.Value == config.LineEnding);
            _lineEndingType = builtIn.Value != null ? builtIn.Key : LineEndingType.Custom;
            _customLineEnding = builtIn.Value != null ? null : config.LineEnding;
            _removeNonPrintableCharacters = config.RemoveNonPrintableCharacters;
            foreach (var item in MappingsViewModel.Items)
                item.RuleEditor.Text = config.Rules.FirstOrDefault(x => x.Flags == item.Flags)?.Text;
            ReadText();
        }

        public void Save(DataSourceProfilePosConfig config)
        {
            config.CodePage = CodePage;
            // For Custom this is CustomLineEnding as typed.
            config.LineEnding = GetLineEnding();
            config.RemoveNonPrintableCharacters = RemoveNonPrintableCharacters;
            // Rules with empty or null text are left out, so clearing a rule's editor removes it
            // from the config.
            config.Rules = MappingsViewModel.Items.Where(x => !string.IsNullOrEmpty(x.RuleEditor.Text))
                .Select(x => new DataSourceProfilePosRule { Flags = x.Flags, Text = x.RuleEditor.Text }).ToList();
        }

        public void SetData(byte[] data)
        {
            // Replaces the whole sample. As with a setting change, the text is read again and
            // Update is called.
            _data = data ?? new byte[0];
            ReadText();
            Update();
        }

        public void AppendData(byte[] data)
        {
            // Builds a new array of the old bytes followed by the new ones and decodes the whole
            // sample again, so a multi-byte character split across two chunks still decodes whole.
            SetData(_data.Concat(data).ToArray());
        }

        /// <summary>
        /// How many transactions the text holds: each begin text followed by the end text (or, without
        /// an end text, each begin text).
        /// </summary>
        public int CountTransactions()
        {
            // Single holds because MappingsViewModel has exactly one item for each flag.
            var begin = GetMappingsTableItems(PosConfigRuleFlags.BeginTransaction).Single().RuleEditor.Text;
            var end = GetMappingsTableItems(PosConfigRuleFlags.EndTransaction).Single().RuleEditor.Text;
            if (string.IsNullOrEmpty(begin))
                return 0;

            var count = 0;
            var position = 0;
            int start;
            // Ordinal search on the preview text, each search starting after the last match.
            // Example: with _text "BxEByEBz", begin "B" and end "E", B at 0 and E at 2 count 1; B
            // at 3 and E at 5 count 2; B at 6 has no E after it, so the result is 2. Without an
            // end text the result would be 3.
            while ((start = _text.IndexOf(begin, position, StringComparison.Ordinal)) >= 0)
            {
                position = start + begin.Length;
                if (!string.IsNullOrEmpty(end))
                {
                    var stop = _text.IndexOf(end, position, StringComparison.Ordinal);
                    // A begin with no end after it is not counted, and the search stops there.
                    if (stop < 0)
                        break;
                    position = stop + end.Length;
                }
                count++;
            }

            return count;
        }

        private void SetAndRead<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // Nothing is read again when SetField reports no change.
            if (!SetField(ref field, value, propertyName))
                return;
            ReadText();
            Update();
        }

        private string GetLineEnding()
        {
            // LineEndingTexts has no Custom key, so the choice here keeps Custom from being looked
            // up in it.
            return LineEndingType == LineEndingType.Custom ? CustomLineEnding : LineEndingTexts[LineEndingType];
        }

        /// <summary>
        /// Decodes the data with the code page and cuts it at the line ending.
        /// </summary>
        private void ReadText()
        {
            string decoded;
            try
            {
                // The bytes are decoded as a whole before splitting, so the separator is matched
                // in the decoded text of the chosen code page.
                decoded = Encoding.GetEncoding(CodePage).GetString(_data);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException)
            {
                // A code page the platform does not know gives an empty preview, so an invalid
                // value does not throw out of the property setter.
                decoded = string.Empty;
            }

            var lineEnding = GetLineEnding();
            // With no separator text (Custom left empty) the data stays one line.
            // StringSplitOptions.None keeps empty lines, so blank receipt lines stay in the
            // preview.
            var lines = string.IsNullOrEmpty(lineEnding) ? new[] { decoded } : decoded.Split(new[] { lineEnding }, StringSplitOptions.None);
            // Lines are joined with "\n" whatever the source separator, so rule texts that span
            // lines use "\n". Tab always passes through. Other controls below 0x20 become control
            // pictures at 0x2400 plus their code, so ESC 0x1B becomes U+241B. Controls at or above
            // 0x20 (0x7F and 0x80–0x9F) all become U+2421. With Lf chosen on CR LF data, each line
            // keeps a trailing CR shown as U+240D.
            _text = string.Join("\n", lines.Select(line => new string(line
                .Where(c => !RemoveNonPrintableCharacters || !char.IsControl(c) || c == '\t')
                .Select(c => c == '\t' || !char.IsControl(c) ? c : (char)(c < 0x20 ? 0x2400 + c : 0x2421))
                .ToArray())));
            // Text is notified here directly, after _text is rebuilt.
            OnPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Takes the separator the data uses most: CR LF, or else a lone LF or CR.
        /// </summary>
        private void DetectLineEnding()
        {
            var decoded = Encoding.GetEncoding(CodePage).GetString(_data);
            // Each CR LF pair also holds one LF and one CR, so the pairs are subtracted from the
            // lone counts. Example: "a\r\nb\r\nc\n" gives CrLf 2, Lf 3-2=1 and Cr 2-2=0, so CrLf
            // wins.
            var crLf = Count(decoded, "\r\n");
            var counts = new[]
            {
                (LineEndingType.CrLf, crLf),
                (LineEndingType.Lf, Count(decoded, "\n") - crLf),
                (LineEndingType.Cr, Count(decoded, "\r") - crLf),
            };
            // OrderByDescending is stable, so a tie goes to the earlier entry: CrLf, then Lf, then
            // Cr.
            var most = counts.OrderByDescending(x => x.Item2).First();
            // With no separator found at all, the line ending stays as it was.
            if (most.Item2 > 0)
                LineEndingType = most.Item1;
        }

        private static int Count(string text, string value)
        {
            var count = 0;
            // Counts non-overlapping ordinal matches, each search starting after the previous
            // match; "\r\n\r\n" holds two CR LF.
            for (var i = text.IndexOf(value, StringComparison.Ordinal); i >= 0; i = text.IndexOf(value, i + value.Length, StringComparison.Ordinal))
                count++;
            return count;
        }

        private void SetRuleText(PosConfigRuleFlags flags)
        {
            // Overwrites the rule even if it already had text. The selection is taken as shown,
            // control pictures included.
            foreach (var item in GetMappingsTableItems(flags))
                item.RuleEditor.Text = SelectionText;
        }
    }
}
