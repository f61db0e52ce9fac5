public enum BtnColor { Red, Green, Blue }
