/*
 * Plain text column that edits through a TextEdit and adds keyboard and input-mask settings to
 * what AffixTextColumnBase provides. All three bindable properties default to the TextEdit's own
 * defaults, so a column that leaves them unset leaves the editor as it would be anyway.
 * SetupEditor copies them onto the editor after the base setup has run.
 */
using DevExpress.Maui.Core.Internal;
using DevExpress.Maui.DataGrid.Internal;
using DevExpress.Maui.Editors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace DevExpress.Maui.DataGrid;
public class TextColumn : AffixTextColumnBase {
    public static readonly BindableProperty
        MaskProperty = BindingUtils.Instance.CreateBindableProperty<TextColumn, string>(nameof(Mask), (string)TextEdit.MaskProperty.DefaultValue),
        MaskPlaceholderCharProperty = BindingUtils.Instance.CreateBindableProperty<TextColumn, char>(nameof(MaskPlaceholderChar), (char)TextEdit.MaskPlaceholderCharProperty.DefaultValue),
        KeyboardProperty = BindingUtils.Instance.CreateBindableProperty<TextColumn, Keyboard>(nameof(Keyboard), (Keyboard)TextEditBase.KeyboardProperty.DefaultValue);
    public Keyboard Keyboard {
        get => (Keyboard)GetValue(KeyboardProperty);
        set => SetValue(KeyboardProperty, value);
    }
    public string Mask {
        get => (string)GetValue(MaskProperty);
        set => SetValue(MaskProperty, value);
    }
    public char MaskPlaceholderChar {
        get => (char)GetValue(MaskPlaceholderCharProperty);
        set => SetValue(MaskPlaceholderCharProperty, value);
    }

    internal static void Init() { }
    protected override VisualElement CreateEditorCore(bool isAutoRow) => new TextEdit();
    protected override void SetupEditor(VisualElement editableView, bool isAutoRow) {
        base.SetupEditor(editableView, isAutoRow);
        // The cast relies on CreateEditorCore having produced a TextEdit. These properties have no
        // change callback, unlike the font properties in TextColumnBase, so this is the only place
        // they reach an editor.
        var contentView = (TextEdit)editableView;
        contentView.Keyboard = Keyboard;
        contentView.Mask = Mask;
        contentView.MaskPlaceholderChar = MaskPlaceholderChar;
    }

    internal override void Accept(IGridColumnVisitor visitor) => visitor.Visit(this);
}
