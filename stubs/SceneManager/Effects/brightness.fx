# Effect definition read by the renderer stand-in (stubs/SceneManager); the file name is the effect name.
caption=Brightness
category=Color
description=Makes the picture lighter (Amount > 0) or darker (Amount < 0) where the mask is white.
operation=brightness
param=Amount;float;0.3;-1;1
