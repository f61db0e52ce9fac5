public enum IrisType { TransitionIn, TransitionOut }
