public enum DialogIcon { None, Gear, Alert }
