/*
 * Keeps the formatting toolbar and a RichTextBoxView in step in both directions. Loaded hands over
 * the toolbar's editor, and the RichTextBox setter moves the TextChanged and SelectionChanged
 * subscriptions to it. UpdateStyles then reads the formatting at the selection start after each
 * edit or caret move. Setting Foreground, Background, FontSize or FontFamily applies the value to
 * the current selection, while the toggle properties here only raise change notifications. Every
 * setter ends in ChangeStyle, which returns keyboard focus to the editor. InsertPicture places an
 * image at the caret.
 */
using Microsoft.Win32;
using NetPowerHelpers.Mvvm;
using Notepad.Views;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Notepad.ViewModels
{
    partial class ToolBarViewModel : ViewModelBase
    {
        #region 属性
        /// <summary>
        /// Starts true; like the formatting toggles, changing it also puts keyboard focus back in
        /// the editor.
        /// </summary>
        bool folderVisible = true;
        public bool FolderVisible
        {
            get => folderVisible;
            set
            {
                folderVisible = value;
                ChangeStyle(nameof(FolderVisible));
            }
        }
        public List<FontFamily> FontFamilies { get; set; }
        public List<double> FontSizes { get; set; }
        private RichTextBoxView richTextBox;
        public RichTextBoxView RichTextBox
        {
            get => richTextBox;
            set
            {
                // Detaching from the previous editor first keeps a replaced editor from still
                // driving UpdateStyles; null is accepted and leaves nothing attached.
                if (richTextBox != null)
                {
                    richTextBox.TextChanged -= UpdateStyles;
                    richTextBox.SelectionChanged -= UpdateStyles;
                }
                richTextBox = value;
                if (richTextBox != null)
                {
                    richTextBox.TextChanged += UpdateStyles;
                    richTextBox.SelectionChanged += UpdateStyles;
                }
                RaisePropertyChanged();
            }
        }
        bool isBold;
        public bool IsBold
        {
            get => isBold;
            set
            {
                isBold = value;
                ChangeStyle(nameof(IsBold));
            }
        }
        bool isItalic;
        public bool IsItalic
        {
            get => isItalic;
            set
            {
                isItalic = value;
                ChangeStyle(nameof(IsItalic));
            }
        }
        bool isUnderline;
        public bool IsUnderline
        {
            get => isUnderline;
            set
            {
                isUnderline = value;
                ChangeStyle(nameof(IsUnderline));
            }
        }
        bool isAlignLeft;
        public bool IsAlignLeft
        {
            get => isAlignLeft;
            set
            {
                isAlignLeft = value;
                ChangeStyle(nameof(IsAlignLeft));
            }
        }
        bool isAlignCenter;
        public bool IsAlignCenter
        {
            get => isAlignCenter;
            set
            {
                isAlignCenter = value;
                ChangeStyle(nameof(IsAlignCenter));
            }
        }
        bool isAlignRight;
        public bool IsAlignRight
        {
            get => isAlignRight;
            set
            {
                isAlignRight = value;
                ChangeStyle(nameof(IsAlignRight));
            }
        }
        bool isNumbering;
        public bool IsNumbering
        {
            get => isNumbering;
            set
            {
                isNumbering = value;
                ChangeStyle(nameof(IsNumbering));
            }
        }
        bool isBullets;
        public bool IsBullets
        {
            get => isBullets;
            set
            {
                isBullets = value;
                ChangeStyle(nameof(IsBullets));
            }
        }
        private Brush foreground;
        public Brush Foreground
        {
            get => foreground;
            set
            {
                foreground = value;
                // FindSelectedElement also returns null when RichTextBox is null, so before Loaded
                // the value is only stored. It is applied only when the selection start sits
                // inside a TextElement.
                if (FindSelectedElement<TextElement>() != null)
                    RichTextBox.Selection.ApplyPropertyValue(TextElement.ForegroundProperty, value);
                ChangeStyle(nameof(Foreground));
            }
        }
        private Brush background;
        public Brush Background
        {
            get => background;
            set
            {
                background = value;
                if (FindSelectedElement<TextElement>() != null)
                    RichTextBox.Selection.ApplyPropertyValue(TextElement.BackgroundProperty, value);
                ChangeStyle(nameof(Background));
            }
        }
        double fontSize;
        public double FontSize
        {
            get => fontSize;
            set
            {
                fontSize = value;
                if (FindSelectedElement<TextElement>() != null)
                    RichTextBox.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, value);
                ChangeStyle(nameof(FontSize));
            }
        }
        FontFamily fontFamily;
        public FontFamily FontFamily
        {
            get => fontFamily;
            set
            {
                fontFamily = value;
                if (FindSelectedElement<TextElement>() != null)
                    RichTextBox.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, value);
                ChangeStyle(nameof(FontFamily));
            }
        }
        #endregion

        #region 命令
        public RelayCommand InsertPictureCommand { get; }
        #endregion

        #region 构造函数
        public ToolBarViewModel()
        {
            LoadFontResources();
            InsertPictureCommand = new RelayCommand(InsertPicture);
        }
        #endregion

        #region 属性改变触发
        private void LoadFontResources()
        {
            FontSizes = new()
            {
                8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72
            };

            FontFamilies = new();
            using (InstalledFontCollection ifc = new InstalledFontCollection())
            {
                // System.Drawing font families are turned into WPF FontFamily objects by name, in
                // the reverse of the order the collection returns them. The collection is disposed
                // once the names are copied.
                var fonts = ifc.Families.ToList();
                fonts.Reverse();
                fonts.ForEach(item => FontFamilies.Add(new FontFamily(item.Name)));
            }

            // Runs from the constructor while RichTextBox is still null, so these setters only
            // store the defaults and raise notifications. The default font name comes from
            // System.Drawing, and size 18 is one of the listed sizes.
            FontFamily = new FontFamily(System.Drawing.SystemFonts.DefaultFont.Name);
            FontSize = 18;
        }
        private void UpdateStyles(object sender, RoutedEventArgs e)
        {
            // ReadOnly状态下，无需更新样式
            if (RichTextBox.IsReadOnly)
                return;

            // 字体属性
            var textElement = FindSelectedElement<TextElement>();
            // The four font values are written to their fields rather than through the setters,
            // which would apply them back to the selection; the notifications are raised by hand
            // below.
            if (textElement != null)
            {
                fontFamily = textElement.FontFamily;
                fontSize = textElement.FontSize;
                foreground = textElement.Foreground;
                background = textElement.Background;
                // Only an exact Bold weight counts, so SemiBold or ExtraBold text shows as not
                // bold.
                IsBold = textElement.FontWeight == FontWeights.Bold;
                IsItalic = textElement.FontStyle == FontStyles.Italic;
            }
            else
            {
                // Without an enclosing TextElement the colors reset to black on transparent, but
                // font family and size keep their previous values.
                foreground = Brushes.Black;
                background = Brushes.Transparent;
                IsBold = false;
                IsItalic = false;
            }
            RaisePropertyChanged(nameof(FontFamily));
            RaisePropertyChanged(nameof(FontSize));
            RaisePropertyChanged(nameof(Foreground));
            RaisePropertyChanged(nameof(Background));

            // 字体属性中的-下划线-
            var inline = FindSelectedElement<Inline>();
            // Underline is read from the innermost Inline around the selection start.
            if (inline != null)
                IsUnderline = inline.TextDecorations == TextDecorations.Underline;
            else
                IsUnderline = false;
            // 块属性
            var block = FindSelectedElement<Block>();
            // Alignment comes from the innermost Block: Justify, for example, clears all three
            // flags.
            if (block != null)
            {
                IsAlignLeft = block.TextAlignment == TextAlignment.Left;
                IsAlignCenter = block.TextAlignment == TextAlignment.Center;
                IsAlignRight = block.TextAlignment == TextAlignment.Right;
            }
            else
                IsAlignLeft = IsAlignCenter = IsAlignRight = false;

            // 列表属性
            var list = FindSelectedElement<List>();
            // Decimal markers set IsNumbering and Disc markers set IsBullets; any other marker
            // style, such as Square, clears both.
            if (list != null)
            {
                IsNumbering = list.MarkerStyle == TextMarkerStyle.Decimal;
                IsBullets = list.MarkerStyle == TextMarkerStyle.Disc;
            }
            else
                IsNumbering = IsBullets = false;
        }
        #endregion

        #region 触发方法
        /// <summary>
        /// 选区起点所在的、类型为T的最内层文本元素；没有时为null
        /// </summary>
        private T FindSelectedElement<T>() where T : TextElement
        {
            // Walks up from the selection start's parent. With the caret in a Run inside a Bold
            // inside a Paragraph, T = Block visits Run and Bold and returns the Paragraph. The
            // walk ends with null when a parent is not a TextElement, such as the FlowDocument.
            var element = RichTextBox?.Selection.Start.Parent as TextElement;
            while (element != null && !(element is T))
                element = element.Parent as TextElement;
            return element as T;
        }
        private void ChangeStyle(string propertyName)
        {
            RaisePropertyChanged(propertyName);
            // Refocusing lets typing continue in the editor after a toolbar click.
            if (RichTextBox != null)
                Keyboard.Focus(RichTextBox);
        }
        private void InsertPicture()
        {
            OpenFileDialog openFileDialog = new()
            {
                Filter = "(Picture)|*.jpg;*.png;*.bmp;*.gif;*.jpeg",
                Multiselect = false
            };

            bool? result = openFileDialog.ShowDialog();
            // ShowDialog returns true only when a file was chosen; cancel returns false.
            if (result == true)
            {
                BitmapImage bitmap = new();
                bitmap.BeginInit();
                bitmap.UriSource = new System.Uri(openFileDialog.FileName);
                bitmap.EndInit();
                // The InlineUIContainer constructor taking a TextPointer inserts the image at the
                // caret. Uniform stretch within 400 by 400 keeps the aspect ratio, so a 1200x600
                // picture shows at 400x200.
                InlineUIContainer inlineUIContainer = new(
                    new Image()
                    {
                        MaxWidth = 400,
                        MaxHeight = 400,
                        Source = bitmap.Clone(),
                        Stretch = Stretch.Uniform
                    },
                    RichTextBox.CaretPosition);

                // Moving the caret past the image makes further typing land after it.
                RichTextBox.CaretPosition = inlineUIContainer.ContentEnd;
                RichTextBox.Focus();
            }
        }
        #endregion

        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);

            var toolbar = sender as ToolBarView;
            // Assigning through the property attaches the selection and text handlers; sender must
            // be a ToolBarView.
            RichTextBox = toolbar.RichTextBox;
        }
    }
}
