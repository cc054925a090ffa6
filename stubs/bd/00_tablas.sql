-- Stand-in for the tables of the Oracle database that the called packages read: a few rows each.
DROP TABLE IF EXISTS ggmenvio, gaart, gaart_unitip CASCADE;

CREATE TABLE ggmenvio (
    ggmenvio_cod varchar(4) PRIMARY KEY,
    descrip varchar(4000) NOT NULL
);
INSERT INTO ggmenvio VALUES
    ('AGE', 'Agencia de transporte'),
    ('PROP', 'Medios propios'),
    ('REC', 'Recoge el cliente');

CREATE TABLE gaart (
    empgrupo_cod varchar(10),
    gaart_cod varchar(30),
    gaunitip_uni1 varchar(10),
    gaunitip_umedi1 varchar(10),
    gaunitip_umedi2 varchar(10),
    gaunitip_presen varchar(10),
    gaunitip_presen2 varchar(10),
    gaunitip_uni2 varchar(10),
    PRIMARY KEY (empgrupo_cod, gaart_cod)
);
INSERT INTO gaart VALUES
    ('01', 'ACEITE5L', 'UN', 'L', 'KG', 'CAJ', 'PAL', 'L'),
    ('01', 'AGUA', 'BOT', 'L', NULL, 'PACK', 'PAL', 'PACK');

-- Factor: how many of the article's first unit one of this unit holds.
CREATE TABLE gaart_unitip (
    empgrupo_cod varchar(10),
    gaart_cod varchar(30),
    gaunitip_cod varchar(10),
    factor numeric NOT NULL,
    PRIMARY KEY (empgrupo_cod, gaart_cod, gaunitip_cod),
    FOREIGN KEY (empgrupo_cod, gaart_cod) REFERENCES gaart
);
INSERT INTO gaart_unitip VALUES
    ('01', 'ACEITE5L', 'UN', 1),
    ('01', 'ACEITE5L', 'L', 0.2),
    ('01', 'ACEITE5L', 'KG', 0.22),
    ('01', 'ACEITE5L', 'CAJ', 4),
    ('01', 'ACEITE5L', 'PAL', 200),
    ('01', 'AGUA', 'BOT', 1),
    ('01', 'AGUA', 'L', 0.5),
    ('01', 'AGUA', 'PACK', 6),
    ('01', 'AGUA', 'PAL', 600);

DROP TABLE IF EXISTS param_sga, ggautdoc CASCADE;

CREATE TABLE param_sga (
    param_cod varchar(50) PRIMARY KEY,
    valor varchar(4000)
);
INSERT INTO param_sga VALUES
    ('PDA_IMPR_SERVIDOR_DALRAZO', '127.0.0.1'),
    ('PDA_IMPR_PUERTO', '8890'),
    ('PDA_IMPR_SERVIDOR_REPORTS', 'rep_dalrazo');

CREATE TABLE ggautdoc (
    empgrupo_cod varchar(10),
    emp_cod varchar(10),
    documento varchar(30),
    tipo varchar(10),
    opcion varchar(30),
    tip_vc varchar(1) DEFAULT 'V',
    plantilla varchar(4000) NOT NULL,
    PRIMARY KEY (empgrupo_cod, emp_cod, documento, tipo, opcion, tip_vc)
);
INSERT INTO ggautdoc VALUES
    ('01', '01', 'ALBARANES', 'AV', 'NORMAL', 'V', 'albaran_normal'),
    ('01', '01', 'ALBETIQ', 'VAV', 'NORMAL', 'V', 'etiqueta_albaran'),
    ('01', '01', 'FACTURAS', 'FV', 'NORMAL', 'V', 'factura_venta'),
    ('01', '01', 'FACTURAS', 'FV', 'NORMAL', 'C', 'factura_compra'),
    ('01', '01', 'OFERTAS', 'OF', 'NORMAL', 'V', 'oferta'),
    ('01', '01', 'PEDIDOS', 'PV', 'NORMAL', 'V', 'pedido');
