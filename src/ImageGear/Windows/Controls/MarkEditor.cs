/*
 * Shows the properties of an annotation mark as a grid of collapsible categories, with one label
 * and one editor per property. Setting Mark wraps the mark through a factory that uses
 * PageResolution, and the wrapper becomes Component. Each Component change clears the grid and
 * rebuilds it: the public browsable properties are read by reflection, grouped by category,
 * sorted, and added as a header row followed by property rows. Every property cell carries its
 * category in Tag, and the header's hide and show icons use that Tag to collapse or restore the
 * group. Rows are only built once the control has loaded, and the Loaded handler replays any
 * Component set before then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using App.Annotation.Tools;
using App.Encoding;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls.MarkPropertyGrid;

namespace ImageGear.Windows.Controls
{ 
  /// <summary>
  /// Interaction logic for MarkEditor.xaml
  /// </summary>
  internal partial class MarkEditor : 
    System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Identifies the MarkProperty dependency property.
    /// </summary>  
    public static readonly DependencyProperty MarkProperty = DependencyProperty.Register("Mark",
      typeof(ImGearARTMark), typeof(MarkEditor), new PropertyMetadata(null, OnMarkPropertyChanged));

    /// <summary>
    /// Holds the object whose properties fill the grid. UpdateWrapper sets it to the current
    /// wrapper, and each change of value runs OnComponentSelectionChanged.
    /// </summary>
    internal static readonly DependencyProperty ComponentProperty = DependencyProperty.Register("Component",
      typeof(object), typeof(MarkEditor), new PropertyMetadata(null, OnComponentSelectionChanged));

    /// <summary>
    /// Registered under the name "TitleHeight" with a default of 75, and read and written through
    /// TitleHeight.
    /// </summary>
    internal static readonly DependencyProperty LabelWidthProperty = DependencyProperty.Register("TitleHeight",
      typeof(int), typeof(MarkEditor), new PropertyMetadata(75));

    /// <summary>
    /// Raised by BtnClose_Click with this control as sender; nothing happens when no handler is
    /// attached.
    /// </summary>
    public event RoutedEventHandler Close;

    /// <summary>
    /// Passed to the wrapper factory; assigning PageResolution rebuilds the wrapper so unit
    /// conversion uses the new value.
    /// </summary>
    private IImGearResolution myPageResolution;


    /// <summary>
    /// Raised after the wrapper has been rebuilt, with the original Mark change arguments.
    /// </summary>
    public event DependencyPropertyChangedEventHandler MarkChanged;

    /// <summary>
    /// While held, this wrapper has MarkWrapper_PropertyChanged attached; UpdateWrapper detaches
    /// the handler before replacing the wrapper.
    /// </summary>
    ArtMarkPropertyWrapper myMarkWrapper;
    /// <summary>
    /// At most one editor is marked IsSelected at a time; both the focus handler and the mouse
    /// handler switch the selection through this field.
    /// </summary>
    ValueEditorBase mySelectedEditor;
    /// <summary>
    /// Stays false until Loaded; until then, Component changes do not build any rows.
    /// </summary>
    bool myIsLoaded;
    bool myIsClearingProperties;
    /// <summary>
    /// Re-entrancy guard for MarkWrapper_PropertyChanged while it resets Mark.
    /// </summary>
    bool myIsMarkChangedInternally = false;

    public bool IsCloseButtonVisible
    {
      get { return this.closeButton.Visibility == System.Windows.Visibility.Visible; }
      set
      {
        // Collapsed rather than Hidden, so the hidden button takes no layout space.
        this.closeButton.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Opaque tint shared by category headers, margin cells and cell borders; each get returns a
    /// new Color value.
    /// </summary>
    internal static Color CategoryBackgroundColor
    {
      get { return Color.FromArgb(255, 233, 236, 250); }
    }

    public MarkEditor()
    {
      this.InitializeComponent();

      // The Loaded handler builds any rows for a Component that was assigned before the control
      // loaded.
      this.Loaded += this.PropertyGrid_Loaded;
    }

    /// <summary>
    /// Reacts only to "IsSelected", "IsAntiAlias" and one decoded property name. For these it sets
    /// Mark to null and then back, so OnMarkPropertyChanged runs twice. The grid is rebuilt with a
    /// fresh wrapper, and MarkChanged fires twice. The flag stops a nested notification from
    /// restarting this reset.
    /// </summary>
    void MarkWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != "IsSelected" && e.PropertyName != "IsAntiAlias" && e.PropertyName != ControllerStrings.DecodeString(350159584))
        return;

      if (myIsMarkChangedInternally)
        return;

      myIsMarkChangedInternally = true;
      var mark = this.Mark;
      // A dependency property raises no change callback when it is set to its current value, so
      // passing through null is what forces the rebuild.
      this.Mark = null;
      this.Mark = mark;
      myIsMarkChangedInternally = false;
    }

    /// <summary>
    /// Gets or sets the mark to edit
    /// </summary>
    public ImGearARTMark Mark
    {
      get { return (ImGearARTMark)GetValue(MarkProperty); }
      set { SetValue(MarkProperty, value); }
    }

    /// <summary>
    /// Gets or sets the page resolution used to convert measure units.
    /// </summary>
    public IImGearResolution PageResolution
    {
      get { return this.myPageResolution; }
      set
      {
        this.myPageResolution = value;
        // If Mark is null, this leaves Component null, which clears the grid.
        this.UpdateWrapper();
      }
    }

    internal int TitleHeight
    {
      get { return (int)GetValue(LabelWidthProperty); }
      set { SetValue(LabelWidthProperty, value); }
    }

    internal object Component
    {
      get { return GetValue(ComponentProperty); }
      set { SetValue(ComponentProperty, value); }
    }

    static void OnMarkPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs ea)
    {
      var view = d as MarkEditor;
      // Rebuilding the wrapper comes before MarkChanged, so handlers already see the new
      // Component.
      view.UpdateWrapper();

      if (view.MarkChanged == null) return;

      view.MarkChanged(view, ea);
    }

    static void OnComponentSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs ea)
    {
      var view = d as MarkEditor;

      if (null == view)
        return;

      // Rows are not built yet; PropertyGrid_Loaded calls this method again with the current
      // Component.
      if (view.myIsLoaded == false)
      {
        view.myIsClearingProperties = true;
        return;
      }

      // With no component, the grid is cleared and only one header row is added, titled with a
      // decoded name. No property rows and no splitter are added.
      if (ea.NewValue == null)
      {
        view.ClearComponentProperties();
        int rowCount = 0;
        view.CreateCategoryRow(ControllerStrings.DecodeString(350159584), false, ref rowCount);
      }
      else
      {
        view.UpdateComponentProperties(ea.NewValue);
      }
    }

    void PropertyGrid_Loaded(object sender, RoutedEventArgs e)
    {
      myIsLoaded = true;
      // A Component set before loading only got flagged; its rows are built now.
      OnComponentSelectionChanged(this, new DependencyPropertyChangedEventArgs(ComponentProperty, null, this.Component));
    }

    /// <summary>
    /// The old wrapper is detached first, so it can no longer trigger rebuilds. Assigning Component
    /// then starts the grid rebuild, but only when the new wrapper differs from the old one.
    /// </summary>
    void UpdateWrapper()
    {
      if (myMarkWrapper != null)
        myMarkWrapper.PropertyChanged -= this.MarkWrapper_PropertyChanged;

      myMarkWrapper = this.Mark == null ? null : ArtMarkPropertyWrapperFactory.GetWrapper(this.Mark, this.PageResolution);

      if (myMarkWrapper != null)
        myMarkWrapper.PropertyChanged += this.MarkWrapper_PropertyChanged;

      this.Component = myMarkWrapper;
    }

    /// <summary>
    /// Uses Type.GetProperties() with no binding flags, which returns public properties. A property
    /// whose getter throws is skipped by the empty catch. This includes indexers, because GetValue
    /// is called without index arguments. A failing PropertyItem constructor is skipped the same
    /// way. isReadOnly is always false here. The order follows reflection; the rows are sorted
    /// later.
    /// </summary>
    static List<PropertyItem> GetProperties(object selectedItem)
    {
      if (selectedItem == null)
        return new System.Collections.Generic.List<PropertyItem>();

      System.Collections.Generic.List<PropertyItem> list = new System.Collections.Generic.List<PropertyItem>();
      Type type = selectedItem.GetType();
      PropertyInfo[] infos = type.GetProperties();

      foreach (PropertyInfo info in infos)
      {
        bool isBrowsable = true;

        // A property without the attribute stays browsable; with it, Browsable decides.
        var browsableProp = PropertyItem.GetAttribute<BrowsableAttribute>(info);
        if (browsableProp != null)
          isBrowsable = browsableProp.Browsable;

        if (isBrowsable)
        {
          bool isReadOnly = false;

          try
          {
            var value = info.GetValue(selectedItem, null);
            var pi = new PropertyItem(selectedItem, value, info, isReadOnly);
            list.Add(pi);
          }
          catch { } // Suppress editor exceptions
        }
      }

      return list;
    }

    static PropertyGridLabel CreateLabel(string labelName, string propertyText)
    {
      TextBlock textBlock = new TextBlock() { Text = propertyText, Margin = new Thickness(0d) };
      PropertyGridLabel label = new PropertyGridLabel();
      // A WPF Name must be a valid identifier, so the hyphens of the GUID text are removed to give
      // each label a unique name.
      label.Name = "SomeName_" + Guid.NewGuid().ToString().Replace("-", "");
      label.Content = textBlock;
      return label;
    }

    /// <summary>
    /// Draws a 9×9 canvas inside a 1px rounded border. It always contains a horizontal bar from
    /// (2,5) to (8,5). "NoCategory" adds a vertical bar from (5,2) to (5,8), forming a cross, so
    /// CreateHideButton's icon shows the cross and CreateShowButton's icon shows only the bar.
    /// </summary>
    static FrameworkElement CreateIconForCategory(string category)
    {
      var myBorder = new Border();
      myBorder.Background = new SolidColorBrush(Colors.White);
      myBorder.BorderThickness = new System.Windows.Thickness(1);
      myBorder.CornerRadius = new System.Windows.CornerRadius(2);
      myBorder.BorderBrush = new SolidColorBrush(Colors.DarkGray);

      Canvas canv = new Canvas() { Width = 9, Height = 9, IsHitTestVisible = false, Background = null };
      myBorder.Child = canv;
      myBorder.Name = "MyBorder_" + Guid.NewGuid().ToString().Replace("-", "");

      myBorder.VerticalAlignment = VerticalAlignment.Center;
      myBorder.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

      var line1 = new Line() { IsHitTestVisible = false, Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 1, X1 = 2, Y1 = 5, X2 = 8, Y2 = 5, };

      canv.Children.Add(line1);

      // Shifts the drawing one pixel up and left inside the border.
      canv.Margin = new Thickness(-1, -1, 0, 0);

      if (category == "NoCategory")
      {
        var line2 = new Line() { IsHitTestVisible = false, Stroke = new SolidColorBrush(Colors.Black), StrokeThickness = 1, X1 = 5, Y1 = 2, X2 = 5, Y2 = 8, };
        canv.Children.Add(line2);
      }

      return myBorder;
    }

    /// <summary>
    /// Returns distinct category names, sorted with current-culture string rules. For example,
    /// "Text", "Border" and "Text" give ["Border", "Text"].
    /// </summary>
    List<string> GetCategoryList(List<PropertyItem> list)
    {
      System.Collections.Generic.List<string> categoryList = new System.Collections.Generic.List<string>();

      foreach (PropertyItem propertyItem in list)
      {
        if (!categoryList.Contains(propertyItem.Category))
          categoryList.Add(propertyItem.Category);
      }

      categoryList.Sort(StringComparer.CurrentCulture);

      return categoryList;
    }

    /// <summary>
    /// rowCount is the index of the last row used, so starting at -1 puts the first header at row
    /// 0. For example, category A with 3 items and category B with 2 items ends at -1+1+3+1+2 = 6,
    /// and the method returns 7.
    /// </summary>
    int CreateRows(object selectedItem)
    {
      System.Collections.Generic.List<PropertyItem> list = new System.Collections.Generic.List<PropertyItem>();
      int rowCount = -1;   // Allow "" category to create zero offset

      list = MarkEditor.GetProperties(selectedItem);
      System.Collections.Generic.List<string> categoryList = GetCategoryList(list);

      // When "NoCategory" exists, a "Basic Properties" header is added first. It only gets rows
      // for items whose category is exactly "Basic Properties".
      if (categoryList.Contains("NoCategory"))
      {
        CreateItems(list, "Basic Properties", ref rowCount);
      }

      foreach (string category in categoryList)
      {
        // The "Zoom" category gets no header and no rows.
        if (category != "Zoom")
        {
          bool allHidden = CreateItems(list, category, ref rowCount);

          if (allHidden)
          {
            // Collapsing has to happen after CreateItems, because ChangeVisibilityOfMembers only
            // affects cells already in the grid. The header stays visible because its outer border
            // has no Tag.
            ChangeVisibilityOfMembers(false, category);
          }
        }
      }

      // Converts the last index into a row count; with no properties, -1 + 1 gives 0 and no
      // splitter is added.
      return rowCount + 1;
    }

    List<PropertyItem> GetItemsForCategory(List<PropertyItem> list, string category)
    {
      System.Collections.Generic.List<PropertyItem> returnList = new System.Collections.Generic.List<PropertyItem>();

      foreach (PropertyItem item in list)
      {
        if (item.Category == category)
        {
          returnList.Add(item);
        }
      }

      // Sorts by Name, while the labels show DisplayName, so rows may not look alphabetical on
      // screen.
      returnList.Sort(new ItemNameComparer());
      return returnList;
    }

    /// <summary>
    /// Returns true when the group starts collapsed. A header row is always added, even when the
    /// category has no items.
    /// </summary>
    bool CreateItems(List<PropertyItem> list, string category, ref int rowCount)
    {
      System.Collections.Generic.List<PropertyItem> filteredList = GetItemsForCategory(list, category);
      bool allPropertiesHidden = false;

      // The "NoCategory" group always starts expanded. Any other group starts collapsed if its
      // Visibility item is false.
      if (category != "NoCategory")
      {
        foreach (PropertyItem item in filteredList)
        {
          if (item.DisplayName == "Visibility")
          {
            // The cast assumes Visibility holds a bool; any other value type throws here.
            if ((bool)item.Value == false)
            {
              allPropertiesHidden = true;
              break;
            }
          }
        }
      }

      CreateCategoryRow(category, allPropertiesHidden, ref rowCount);

      foreach (PropertyItem item in filteredList)
      {
        CreateRow(item, ref rowCount);
      }

      return allPropertiesHidden;
    }

    /// <summary>
    /// The label is built first because EditorService receives it. When no editor is returned,
    /// nothing is added and rowCount is unchanged. A row holds three cells: margin in column 0,
    /// label in column 1 and editor in column 2. All three are tagged with the category so a hide
    /// or show affects the whole row.
    /// </summary>
    void CreateRow(PropertyItem item, ref int rowCount)
    {
      PropertyGridLabel label = CreateLabel(item.Name, item.DisplayName);
      ValueEditorBase editor = EditorService.GetEditor(item, label);

      if (editor == null)
        return;

      // Allow Editor_MouseLeftButtonDown to unselect previous editor
      editor.GotFocus += this.Editor_GotFocus;
      editor.MouseLeftButtonDown += this.Editor_MouseLeftButtonDown;

      rowCount++;
      // Uses the default RowDefinition height, unlike the fixed 21px header rows.
      this.propertyGrid.RowDefinitions.Add(new RowDefinition());

      string tag = item.Category;

      var element = CreateMargin(tag);
      this.propertyGrid.Children.Add(element);
      Grid.SetRow(element, rowCount);
      Grid.SetColumn(element, 0);

      element = CreateLabelCell(label, tag);
      this.propertyGrid.Children.Add(element);
      Grid.SetRow(element, rowCount);
      Grid.SetColumn(element, 1);

      element = CreateEditorCell(editor, tag);

      this.propertyGrid.Children.Add(element);
      Grid.SetRow(element, rowCount);
      Grid.SetColumn(element, 2);
    }

    static FrameworkElement CreateMargin(string tag)
    {
      return new Border() { Background = new SolidColorBrush(CategoryBackgroundColor), Tag = tag };
    }

    static FrameworkElement CreateLabelCell(PropertyGridLabel label, string tag)
    {
      var cell = new Border() { Tag = tag, Child = label };
      cell.BorderBrush = new SolidColorBrush(CategoryBackgroundColor);
      // The right and bottom lines separate the label from the editor and each row from the next.
      cell.BorderThickness = new Thickness(0, 0, 1, 1);
      return cell;
    }

    static FrameworkElement CreateEditorCell(ValueEditorBase editor, string tag)
    {
      var cell = new Border() { Tag = tag, Child = editor };
      cell.BorderBrush = new SolidColorBrush(CategoryBackgroundColor);
      cell.BorderThickness = new Thickness(0, 0, 0, 1);
      return cell;
    }

    static FrameworkElement CreateCategoryPanel(string category, FrameworkElement hideIcon, FrameworkElement showIcon)
    {
      // The icons find the category through their parent panel's Tag, hide icon first. The outer
      // border has no Tag, so hiding the group leaves its header in place.
      var panel = new StackPanel() { Tag = category, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 3, 0) };
      panel.Children.Add(hideIcon);
      panel.Children.Add(showIcon);
      return new Border() { Background = new SolidColorBrush(CategoryBackgroundColor), Child = panel };
    }

    /// <summary>
    /// Placed across columns 1 and 2 by CreateCategoryRow. It has no Tag, so it stays visible when
    /// the group is hidden.
    /// </summary>
    static FrameworkElement CreateCategory(string category)
    {
      var text = new TextBlock() { Text = category, FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 0, 0) };
      return new Border() { Background = new SolidColorBrush(CategoryBackgroundColor), Child = text };
    }

    /// <summary>
    /// A transparent 2px splitter in column 2, aligned left and spanning every row. With this
    /// alignment it resizes columns 1 and 2 when dragged. ZIndex 1 keeps it above the cells so it
    /// still receives the mouse.
    /// </summary>
    void CreateSplitter(int inRowCount)
    {
      GridSplitter mySplitter = new GridSplitter();

      mySplitter.IsTabStop = false;
      mySplitter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
      mySplitter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
      mySplitter.Background = new SolidColorBrush(Colors.Transparent);
      mySplitter.ShowsPreview = false;
      mySplitter.Width = 2;
      Grid.SetColumn(mySplitter, 2);
      Grid.SetRowSpan(mySplitter, inRowCount);
      Panel.SetZIndex(mySplitter, 1);
      this.propertyGrid.Children.Add(mySplitter);
    }

    /// <summary>
    /// Changes every grid child whose Tag equals inTag; the splitter and untagged headers are
    /// skipped. The string cast assumes any non-null Tag in the grid is a string.
    /// </summary>
    void ChangeVisibilityOfMembers(bool isVisible, string inTag)
    {
      object objectTag;
      foreach (FrameworkElement member in this.propertyGrid.Children)
      {
        objectTag = member.Tag;
        if (objectTag != null)
        {
          string tag = (string)objectTag;
          if (inTag == tag)
          {
            member.Visibility = isVisible ? Visibility.Visible : System.Windows.Visibility.Collapsed;
          }
        }
      }
    }

    FrameworkElement CreateHideButton(Visibility isVisible)
    {
      FrameworkElement control = MarkEditor.CreateIconForCategory("NoCategory");
      // Hidden and shown states are set by the caller; CreateCategoryRow gives exactly one of the
      // two icons Visible.
      control.Visibility = isVisible;
      control.MouseLeftButtonUp += this.CategoryHide_MouseLeftButtonUp;
      return control;
    }

    FrameworkElement CreateShowButton(Visibility isVisible)
    {
      FrameworkElement control = MarkEditor.CreateIconForCategory("Show");
      control.Visibility = isVisible;
      control.MouseLeftButtonUp += this.CategoryShow_MouseLeftButtonUp;
      return control;
    }

    /// <summary>
    /// The loop body runs at most once. After it, mySelectedEditor equals editor, or the method
    /// returns when the sender is not a ValueEditorBase, which clears the selection.
    /// </summary>
    void Editor_GotFocus(object sender, RoutedEventArgs e)
    {
      ValueEditorBase editor = sender as ValueEditorBase;

      while (editor != mySelectedEditor)
      {
        if (mySelectedEditor != null)
          mySelectedEditor.IsSelected = false;

        mySelectedEditor = editor;
        if (editor == null)
          return;
        mySelectedEditor.IsSelected = true;
      }    
    }


    /// <summary>
    /// Applies the same switch as Editor_GotFocus on a mouse press; clicking the editor that is
    /// already selected changes nothing.
    /// </summary>
    void Editor_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      var editor = sender as ValueEditorBase;

      if (editor == this.mySelectedEditor)
        return;

      if (this.mySelectedEditor != null)
        this.mySelectedEditor.IsSelected = false;

      this.mySelectedEditor = editor;

      if (editor == null)
        return;

      this.mySelectedEditor.IsSelected = true;
    }

    /// <summary>
    /// Adds a fixed 21px row after increasing rowCount. isHidden chooses which icon starts visible.
    /// The icon panel goes in column 0 and the title spans columns 1 and 2.
    /// </summary>
    void CreateCategoryRow(string category, bool isHidden, ref int rowCount)
    {
      rowCount++;
      System.Windows.Controls.RowDefinitionCollection rows = this.propertyGrid.RowDefinitions;
      RowDefinition definition = new RowDefinition() { Height = new GridLength(21.0D) };
      rows.Add(definition);

      FrameworkElement hideIcon = CreateHideButton(isHidden ? Visibility.Collapsed : Visibility.Visible);
      FrameworkElement showIcon = CreateShowButton(isHidden ? Visibility.Visible : Visibility.Collapsed);
      var header = CreateCategoryPanel(category, hideIcon, showIcon);

      this.propertyGrid.Children.Add(header);
      Grid.SetRow(header, rowCount);
      Grid.SetColumn(header, 0);

      var element = CreateCategory(category);

      this.propertyGrid.Children.Add(element);
      Grid.SetRow(element, rowCount);
      Grid.SetColumn(element, 1);
      Grid.SetColumnSpan(element, 2);
    }

    void CategoryHide_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var border = sender as FrameworkElement;
      // The sender's parent is the StackPanel from CreateCategoryPanel, whose Tag is the category
      // and whose children are the hide icon at index 0 and the show icon at index 1.
      var panel = border.Parent as System.Windows.Controls.Panel;
      string category = (string)panel.Tag;
      panel.Children[0].Visibility = Visibility.Collapsed;
      panel.Children[1].Visibility = Visibility.Visible;
      ChangeVisibilityOfMembers(false, category);
    }

    void CategoryShow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var border = sender as FrameworkElement;
      var panel = border.Parent as System.Windows.Controls.Panel;
      string category = (string)panel.Tag;
      // The reverse of CategoryHide: the hide icon returns, the show icon goes, and the category's
      // cells become visible again.
      panel.Children[0].Visibility = Visibility.Visible;
      panel.Children[1].Visibility = Visibility.Collapsed;
      ChangeVisibilityOfMembers(true, category);
    }

    void BtnClose_Click(object sender, RoutedEventArgs e)
    {
      if (Close == null) return;

      Close(this, new RoutedEventArgs());
    }

    void UpdateComponentProperties(object selectedItem)
    {
      // Rows are only ever appended, so the grid must be emptied before it is rebuilt.
      this.ClearComponentProperties();
      int rowCount = CreateRows(selectedItem);

      // A splitter is added only when at least one row was created.
      if (rowCount > 0)
        CreateSplitter(rowCount);
    }

    void ClearComponentProperties()
    {
      // Also removes the splitter; row definitions are cleared separately because Children.Clear
      // leaves them in place.
      this.propertyGrid.Children.Clear();
      this.propertyGrid.RowDefinitions.Clear();
    }

    internal class ItemNameComparer : IComparer<PropertyItem>
    {
      public int Compare(PropertyItem x, PropertyItem y)
      {
        // Uses a culture-sensitive, case-sensitive comparison, where a null Name sorts before any
        // string.
        return string.Compare(x.Name, y.Name);
      }
    }
  }
}
