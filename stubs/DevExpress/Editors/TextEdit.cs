// Stand-in for the control suite's text editors (TextEditBase, TextEdit, PasswordEdit): the
// two-way Text with its change event, long press, caret, keyboard and input mask that callers set.
using System;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace DevExpress.Maui.Editors;

public abstract partial class TextEditBase : EditBase {
    public static readonly BindableProperty
        TextProperty = Bp.Create<TextEditBase, string>(nameof(Text), null, BindingMode.TwoWay, (b, o, n) => ((TextEditBase)b).TextChanged?.Invoke(b, EventArgs.Empty)),
        KeyboardProperty = Bp.Create<TextEditBase, Keyboard>(nameof(Keyboard), Keyboard.Default),
        CursorPositionProperty = Bp.Create<TextEditBase, int>(nameof(CursorPosition));
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
    public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
    public event EventHandler TextChanged;
    public event EventHandler<HandledEventArgs> LongPress;
}

public partial class TextEdit : TextEditBase {
    public static readonly BindableProperty
        MaskProperty = Bp.Create<TextEdit, string>(nameof(Mask), string.Empty),
        MaskPlaceholderCharProperty = Bp.Create<TextEdit, char>(nameof(MaskPlaceholderChar), '_');
    /// <summary>
    /// This stub only stores the mask and applies nothing to the text, whereas the suite's TextEdit
    /// restricts and formats typed input by it.
    /// </summary>
    public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
    public char MaskPlaceholderChar { get => (char)GetValue(MaskPlaceholderCharProperty); set => SetValue(MaskPlaceholderCharProperty, value); }
}

public partial class PasswordEdit : TextEditBase { }
