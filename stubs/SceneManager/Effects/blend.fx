# Effect definition read by the renderer stand-in (stubs/SceneManager); the file name is the effect name.
caption=Blend with image
category=Image
description=Mixes an image file, stretched over the picture, into it by Opacity where the mask is white. No change until an image is chosen.
operation=blend
param=Image;file;;;
param=Opacity;float;0.5;0;1
