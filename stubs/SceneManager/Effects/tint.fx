# Effect definition read by the renderer stand-in (stubs/SceneManager); the file name is the effect name.
caption=Tint
category=Color
description=Colours the picture: its brightness times Color, mixed in by Color's alpha, where the mask is white.
operation=tint
param=Color;color;1,0.6,0.2,1;0,0,0,0;1,1,1,1
