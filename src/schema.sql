CREATE TABLE product (
  id INT NOT NULL PRIMARY KEY,
  pname TEXT,
  sname TEXT,
  cid INT NOT NULL,
  sid INT NOT NULL,
  psdesc TEXT,
  pgms TEXT,
  pprice TEXT,
  sprice TEXT,
  status INT NOT NULL,
  stock TEXT,
  pimg TEXT,
  prel TEXT,
  date DATETIME NOT NULL,
  discount INT NOT NULL,
  popular INT NOT NULL,
  Barcode TEXT
);

CREATE TABLE subcategory (
  id INT NOT NULL PRIMARY KEY,
  cat_id TEXT,
  name TEXT,
  img TEXT
);
