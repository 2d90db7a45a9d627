namespace SyveNor {
  /// <summary>
  /// Determines what action to take when text is added to one of the 
  /// automatic editcontrols
  /// </summary>
  public enum EditControlTextCasing { ToUpper, ToLower, NoChange }
}
