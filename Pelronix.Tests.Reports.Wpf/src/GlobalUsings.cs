// Пространства имён, которые файлы нового стиля (file-scoped namespace) используют без директив using.
global using System;
global using System.Collections.Generic;
global using System.Linq;
