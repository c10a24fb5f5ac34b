/*
 * Manages a set of pages in one outer panel: each page's panel sits in a scrolling control panel,
 * and an optional list box on the left switches between pages. The list box items are the pages
 * themselves, so order, lookup and count all come from that list. Pages are added, inserted or
 * replaced, and then Fix sizes every page panel to the largest one, lays out the box, selects
 * StartIndex and only then attaches the selection handler. After Fix, each selection change goes
 * through PageChanged, which raises the cancelable PageDeselecting and then PageSelected. A 1x1
 * divider placed at the current page's minimum size keeps the scroll area large enough for that
 * page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

namespace MelriNo.Forms
{
  /// <summary>
  /// management of PageClass to one panel
  /// </summary>
  public class PageBoxClass
  {
    /// <summary>
    /// Each alias has the same underlying value as its target, so Fix cannot tell them apart: Auto
    /// shows the list only when there is more than one page.
    /// </summary>
    public enum ListVisibilityEnum {
      Auto,
      Never,
      Always,
      // Other spellings used by the applications.
      OnlyIfMoreThanOnePage = Auto,
      Hidden = Always,
      Hide = Never,
      None = Never,
      NotSelectable = Never
    }

    /// <summary>
    /// Outer container for the list box and the control panel; its size is computed only in Fix.
    /// </summary>
    private Panel panel;

    public Panel Panel {
      get { return panel; }
    }
    private DialogClass dialog;
    private bool isFixed;
    private ListBox pageListBox;
    /// <summary>
    /// Parent of all page panels and the only part that scrolls.
    /// </summary>
    public Panel controlPanel;
    /// <summary>
    /// Created in Fix, so it is null until Fix has run.
    /// </summary>
    private DividerClass rightBottomAnchor;
    private PageClass currentPage;
    /// <summary>
    /// Example: with a font height of 13, 13 / 2 + 1 gives 7 pixels.
    /// </summary>
    private int spacing; // Abstand Panels und Rand
    /// <summary>
    /// Added to the widths of the control panel and the list box so a vertical scroll bar does not
    /// cover their content.
    /// </summary>
    private int scrollBarSpacing;

	  /// <summary>
	  /// Layout stays suspended until the end of Fix, so none of the sizing done before then is
	  /// laid out piecemeal.
	  /// </summary>
	  internal PageBoxClass (DialogClass dialog)
    {
      this.dialog = dialog;
      panel = new Panel ();
      panel.SuspendLayout ();
      spacing =  panel.Font.Height / 2 + 1;
      scrollBarSpacing = new VScrollBar ().PreferredSize.Width + 2;
      this.controlPanel = new Panel ();
      this.controlPanel.Parent = panel;
      this.controlPanel.AutoSize = false;
      this.controlPanel.AutoScroll = true;
      this.pageListBox = new ListBox ();
      this.pageListBox.Parent = panel;
      this.pageListBox.IntegralHeight = false;
      this.pageListBox.HorizontalScrollbar = true;
    }
   
    public bool AutoScroll {
      get { return controlPanel.AutoScroll; }
      set { controlPanel.AutoScroll = value; }

    }
    
    public DialogClass Dialog {
      get { return dialog; }
    }
    public ListVisibilityEnum ListVisibility { get; set; }
    
    public event PageBoxCancelEventHandler PageDeselecting;
    /// <summary>
    /// Returns true when no handler is attached; otherwise all handlers share one argument holding
    /// the old current page, and the last Cancel value decides.
    /// </summary>
    protected virtual bool OnPageDeselecting () 
    {
      bool retVal = true;
      if (PageDeselecting != null) {
        PageBoxCancelEventArgs e = new PageBoxCancelEventArgs (currentPage);
        PageDeselecting (this, e);
        retVal = !e.Cancel;
      }
      return retVal;
    }
      
    public event PageBoxEventHandler PageSelected;
    protected virtual void OnPageSelected () 
    {
      if (PageSelected != null) {
        PageBoxEventArgs e = new PageBoxEventArgs (currentPage);
        PageSelected (this, e);
      }
    }
    		
    /// <summary>
    /// Alle PageClass (innerer Enumerator)
    /// </summary>
    /// <returns>the pages</returns>
    public IEnumerable<PageClass> Pages ()
    {
      // Reads the list box items live by index, so pages added, inserted or replaced show up here
      // in list order.
      for (int i = 0; i < pageListBox.Items.Count; i++)
        yield return pageListBox.Items[i] as PageClass;
    }
       
    /// <summary>
    /// the PageClass with the index <paramref name="index"/>
    /// </summary>
    /// <param name="index">index of page to be returned</param>
    /// <returns>reference to the specified page</returns>
    public PageClass this [int index] {
      get { return GetPage (index); }
    }

    public int PageCount {
      get {return pageListBox.Items.Count;}
    }
    
    private PageClass GetPage (int index)
    {
      return pageListBox.Items[index] as PageClass;
    }
      
    /// <summary>
    /// the page with the name<paramref name="name"/>
    /// </summary>
    /// <param name="name">Name of page to be returned</param>
    /// <returns>reference to the specified page</returns>
    public PageClass this [string name] {
      get { return GetPage (name); }
    }

    /// <summary>
    /// The page with the name<paramref name="name"/>
    /// </summary>
    /// <param name="name">Name of page</param>
    /// <returns>reference to the specified page</returns>
    private PageClass GetPage (string name)
    {
      PageClass page = null;
      if (string.IsNullOrEmpty (name)) {
        throw new ArgumentException ("name is null or empty", "name");
      }
      foreach (PageClass p in Pages ()) {
        if (p.Name == name) {
          page = p;
          break;
        }
      }
      return page;
    }

    public PageClass CurrentPage {
      get { return currentPage; }
    }

    /// <summary>
    /// Unnamed pages skip the duplicate check, so any number of them can be added. Before Fix the
    /// page panel is left unparented, because Fix parents and sizes every panel. After Fix it is
    /// attached hidden, at the control panel's client size, while the scroll position is at the
    /// origin.
    /// </summary>
    private void PrepareForAdd (PageClass page)
    {
      if (! string.IsNullOrEmpty (page.Name)) {
        if (GetPage (page.Name) != null) {
          throw new ArgumentException ("name already exists", "name");
        }
      }
      page.Box = this;
      page.Fix ();
      if (isFixed) {
        // Panel muss gepasst werden
        this.controlPanel.VerticalScroll.Value = 0;
        this.controlPanel.HorizontalScroll.Value = 0;
        page.Panel.Visible = false;
        page.Panel.Size = this.controlPanel.ClientSize;
        page.Panel.Parent = this.controlPanel;
        page.Panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      }         
    }

		
    /// <summary>
    /// Example: MinWidth 300 and MinHeight 200 put the divider at (299, 199), so the scroll extent
    /// reaches at least 300 by 200.
    /// </summary>
    internal void AdjustCurrentPage ()
    {
      if (currentPage != null) {
        // The 1x1 divider ending at the page's minimum width and height keeps the auto-scrolling
        // control panel's scroll area at least that large.
        this.rightBottomAnchor.Bounds = new Rectangle (currentPage.MinWidth - 1, currentPage.MinHeight - 1, 1, 1);
      }
    }

    /// <summary>
    /// Zero or less means the list box width is measured from the page texts instead.
    /// </summary>
    public int ListBoxWidthInChars { get; set; }
    
    /// <summary>
    /// Multiplied by half the font height; the result is used only if positive and larger than the
    /// minimum width.
    /// </summary>
    public int StartWidthInChars { get; set; }

    /// <summary>
    /// Each row counts as two font heights, plus one spacing.
    /// </summary>
    public int StartRowCount { get; set; }
    
    public void Add (PageClass page)
    {
      PrepareForAdd (page);
      this.pageListBox.Items.Add (page);
    }

    public void Insert (int index, PageClass page)
    {
      PrepareForAdd (page);
      this.pageListBox.Items.Insert (index, page);
    }

    /// <summary>
    /// Replace page with same name (only possible before Fix)
    /// </summary>
    /// <param name="page">New page</param>
    public void Replace (PageClass page)
    {
      if (string.IsNullOrEmpty (page.Name)) {
        throw new ArgumentException ("Page has no name. Exchange without name not possible", "page");
      }
      PageClass oldPage = GetPage (page.Name);
      if (oldPage == null) {
        throw new ArgumentException ("Page with same name not exists", "name");
      }
      page.Box = this;
      page.Fix ();
      // Panel muss gepasst werden
      this.controlPanel.VerticalScroll.Value = 0;
      this.controlPanel.HorizontalScroll.Value = 0;
      // After Fix the replacement is made visible only when it replaces the current page.
      page.Panel.Visible = !isFixed || oldPage == this.currentPage;
      page.Panel.Size = this.controlPanel.ClientSize;
      oldPage.Panel.Parent = null;
      page.Panel.Parent = this.controlPanel;
      page.Panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

      this.pageListBox.Items[this.pageListBox.Items.IndexOf (oldPage)] = page;
      if (oldPage == this.currentPage) {
        this.currentPage = page;
      }
      
    }

    /// <summary>
    /// Example: pages of 300x200 and 250x260 give a control panel of 300x260, which then grows by
    /// scrollBarSpacing in width, and every page panel becomes 300x260.
    /// </summary>
    internal void Fix ()
    {
      int pMaxWidth = 0;
      int pMaxHeight = 0;

      foreach (PageClass p in Pages()) {
         if (p.Panel.Width > pMaxWidth ) { pMaxWidth = p.Panel.Width; }
         if (p.Panel.Height > pMaxHeight ) { pMaxHeight = p.Panel.Height;} 
      }
      controlPanel.Top = spacing;
      controlPanel.Left = spacing; 
      controlPanel.Height = pMaxHeight;
      controlPanel.Width = pMaxWidth;        
      
      foreach (PageClass p in Pages()) {
        p.Panel.Width = pMaxWidth;
        p.Panel.Height = pMaxHeight;
        p.Panel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        p.Panel.Parent = controlPanel;
      }
      
      controlPanel.Width += scrollBarSpacing; 
      // With no pages the divider starts at 120x80; otherwise it starts at the first page's
      // minimum size.
      Size startSize = new Size (120, 80);
      if (pageListBox.Items.Count > 0 ) {
        startSize = new Size (GetPage (0).MinWidth, GetPage (0).MinHeight);
      }
      rightBottomAnchor = new DividerClass ();
      rightBottomAnchor.Bounds = new Rectangle(startSize.Width - 1, startSize.Height - 1, 1, 1);
      rightBottomAnchor.Parent = this.controlPanel;
      rightBottomAnchor.Visible = true;
      
     
      FixPageListBox ();
      
      // Only Never and Always override the page count.
      bool showList = pageListBox.Items.Count > 1;
      if (ListVisibility == ListVisibilityEnum.Never) {
         showList = false; 
      }
      else if (ListVisibility == ListVisibilityEnum.Always) {
         showList = true; 
      }
      
      if (showList)
      {
        controlPanel.Left = pageListBox.Left + pageListBox.Width + spacing;
        // List and control panel both take the taller of the two heights, so they line up.
        pMaxHeight = Math.Max (pageListBox.Height, controlPanel.Height);
        pageListBox.Height = pMaxHeight;
        controlPanel.Height = pMaxHeight;            
        panel.Height = pMaxHeight + 2 * spacing;
        panel.Width = controlPanel.Left + controlPanel.Width + spacing;
        pageListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
        controlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      }
      else {
        panel.Height = controlPanel.Height + 2 * spacing;
        panel.Width = controlPanel.Left + controlPanel.Width + spacing;
        controlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        pageListBox.Visible = false;          
      }    
      // Example: spacing 7 and no list (control panel left at 7) give a minimum of min(width, 147)
      // by min(height, 70).
      panel.MinimumSize = new Size (Math.Min (panel.Width, controlPanel.Left + 20 * spacing), Math.Min (panel.Height, 10 * spacing));
      int fontHeight = panel.Font.Height;
      // Example: StartRowCount 10 and font height 13 give 10 * 2 * 13 + 7 = 267, which replaces
      // the computed height only if it exceeds the minimum height.
      pMaxHeight = StartRowCount * 2 * fontHeight + spacing;
      if (pMaxHeight > 0) {
        if (pMaxHeight > panel.MinimumSize.Height){
          panel.Height = pMaxHeight;
        }
      }

      // Example: 40 characters with font height 13 give 40 * 13 / 2 = 260 pixels.
      pMaxWidth = StartWidthInChars * fontHeight / 2;
      if (pMaxWidth > 0) {
        if (pMaxWidth > panel.MinimumSize.Width){
          panel.Width = pMaxWidth;
        }
      }
      panel.ResumeLayout ();
      isFixed = true;
    }
    
    /// <summary>
    /// StartIndex must be a valid index when there are pages. It is selected before the handler is
    /// attached, so the initial selection raises neither PageDeselecting nor PageSelected.
    /// </summary>
    private void FixPageListBox ()
    {
     
      if (pageListBox.Items.Count > 0) {
        pageListBox.SelectedIndex = StartIndex;
        currentPage = GetPage (StartIndex);
        currentPage.Panel.Visible = true;        
      }
      else {
        pageListBox.SelectedIndex = -1;
        currentPage = null;
      }
      // Handler nach der Initialisierung
      pageListBox.SelectedIndexChanged += this.PageChanged;
      pageListBox.Left = spacing;
      pageListBox.Top = spacing;

      int width;
      if (ListBoxWidthInChars > 0) {
        // Example: 12 characters with font height 13 give 12 * 7 = 84 pixels, plus
        // scrollBarSpacing.
        width = ListBoxWidthInChars * (panel.Font.Height / 2 + 1);
      }          
      else {
        // The width comes from the widest preferred width of a label showing each page's text.
        Label l = new Label ();
        width = 0;
        for (int i = 0; i < pageListBox.Items.Count; i++) {
          string temp = pageListBox.Items[i].ToString ();
          l.Text = temp;
          if (l.PreferredWidth > width) { 
            width = l.PreferredWidth;
          }
        }
      }
      pageListBox.Width = width + scrollBarSpacing;
      pageListBox.Height = pageListBox.PreferredHeight;
       }  
    
    /// <summary>
    /// Handlers receive the old page in PageDeselecting, because currentPage is only updated once
    /// the change is allowed.
    /// </summary>
    private void PageChanged (object sender, EventArgs e)
    {
      if (OnPageDeselecting ()) {
        foreach (PageClass p in Pages()) {
          p.Panel.Visible = false;
        }
        this.currentPage = pageListBox.SelectedItem as PageClass;
        if (this.currentPage != null) {
          this.currentPage.Panel.Visible = true;
          this.currentPage.Panel.Focus ();
          this.AdjustCurrentPage ();
          this.OnPageSelected ();
        }
        else {
          // With nothing selected, the divider shrinks to zero so it no longer holds the scroll
          // area open.
          this.rightBottomAnchor.Bounds = new Rectangle (0, 0, 0, 0);
        }
      }
      else {
        // The handler is detached while the old selection is restored, so the restore does not
        // re-enter here and raise PageDeselecting again.
        pageListBox.SelectedIndexChanged -= this.PageChanged;
        pageListBox.SelectedItem = currentPage;
        pageListBox.SelectedIndexChanged += this.PageChanged;
        }
    }
    			
    /// <summary>
    /// A name that is not found is ignored; both the page panel and the list entry are removed.
    /// </summary>
    public void Remove (string name)
    {
      PageClass pageToRemove = GetPage (name);
      if (pageToRemove != null) {
        controlPanel.Controls.Remove (pageToRemove.Panel);
        this.pageListBox.Items.Remove (pageToRemove);
      }
    }

    public bool Exists (string name)
    {
      PageClass pageToFind = GetPage (name);
      return pageToFind != null;
    }

    public int StartIndex { get; set;}

    public void Select (string name)
    {
      PageClass page = this.GetPage (name);
      if (page == null) {
        throw new ArgumentException ("Page not exists");
      }
      // currentPage is updated by the selection change, so a PageDeselecting handler sees the old
      // page.
      pageListBox.SelectedItem = page;
    }

    /// <summary>
    /// Stops at the first page reporting an error.
    /// </summary>
    public bool HasError ()
    {
      bool hasError = false;
      foreach (PageClass p in Pages()) {
        if (p.HasError ()) {
          hasError = true;
          break;
        }
      }
      return hasError;
    }

    /// <summary>
    /// Selects the first page that has errors and shows only that page's messages between the start
    /// and end texts. After Fix the selection goes through PageChanged, where a PageDeselecting
    /// handler can cancel it. With no error it throws before anything is shown, so check HasError
    /// first.
    /// </summary>
    public void ShowErrorMessages ()
    {
      StringBuilder sb = new StringBuilder ();

      sb.AppendLine (Texts.SummaryErrorMessageStart);
      sb.AppendLine ();
      
      bool hasError = false;
      foreach (PageClass p in Pages ()) {
        if (p.HasError ()) {
          pageListBox.SelectedItem = p;
          sb.AppendLine (p.GetErrorMessages ());
          hasError = true;
          break;
        }
      }
      if (!hasError) {
        throw new InvalidOperationException ("No error exists");
      }
     
      sb.AppendLine ();
      sb.AppendLine (Texts.SummaryErrorMessageEnd);
      StandardWindows.ShowMessage (MessageIconEnum.Warning, Texts.SummaryErrorMessageTitle, sb.ToString ());
    }


  }

}
